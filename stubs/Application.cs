/*
 * Stand-in for the AutoCAD .NET API (ApplicationServices and EditorInput): the host sets the
 * active document, types in the numbers that GetDouble answers, and a selection takes every
 * entity in model space, as a user selecting all would.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    public class Document
    {
        public Document(Database database)
        {
            Database = database;
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    using Autodesk.AutoCAD.ApplicationServices;

    /// <summary>
    /// AutoCAD's PromptStatus has more members, such as None and Keyword, with other numeric
    /// values; this stub has only these three.
    /// </summary>
    public enum PromptStatus
    {
        OK,
        Cancel,
        Error
    }

    public class PromptResult<T>
    {
        internal PromptResult(PromptStatus status, T value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public T Value { get; }
    }

    public class PromptDoubleResult : PromptResult<double>
    {
        internal PromptDoubleResult(PromptStatus status, double value) : base(status, value)
        {
        }
    }

    public class PromptSelectionResult : PromptResult<SelectionSet>
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) : base(status, value)
        {
        }
    }

    public class SelectedObject
    {
        internal SelectedObject(ObjectId id)
        {
            ObjectId = id;
        }

        public ObjectId ObjectId { get; }
    }

    public class SelectionSet : ReadOnlyCollection<SelectedObject>
    {
        internal SelectionSet(IList<SelectedObject> list) : base(list)
        {
        }
    }

    public class Editor
    {
        private readonly Document document;

        internal Editor(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// The numbers the host has typed in; GetDouble answers them in turn, and cancels when
        /// none is left.
        /// </summary>
        public Queue<double> TypedNumbers { get; } = new Queue<double>();

        public PromptDoubleResult GetDouble(string message)
        {
            WriteMessage(message);
            if (TypedNumbers.Count == 0)
            {
                return new PromptDoubleResult(PromptStatus.Cancel, 0);
            }
            return new PromptDoubleResult(PromptStatus.OK, TypedNumbers.Dequeue());
        }

        public PromptSelectionResult GetSelection()
        {
            Database db = document.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord ms = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                List<SelectedObject> picked = ms.Entities.Select(ent => new SelectedObject(ent.ObjectId)).ToList();
                if (picked.Count == 0)
                {
                    return new PromptSelectionResult(PromptStatus.Error, null);
                }
                return new PromptSelectionResult(PromptStatus.OK, new SelectionSet(picked));
            }
        }

        public void WriteMessage(string message, params object[] parameter)
        {
            // Writes to the console, where AutoCAD's Editor writes to the command line.
            Console.Write(message, parameter);
        }
    }
}
