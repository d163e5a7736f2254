/*
 * Plays the host's part: builds a drawing in the AutoCAD stand-in, makes it the active document,
 * types in the tolerance, runs KDTAG and KDTABLE by their command names and prints the tags.
 */
using System;
using System.Linq;
using System.Reflection;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using com.valvotec.kdtable;

public static class Program
{
    /// <summary>
    /// Builds one drawing, makes it active, then runs KDTAG and KDTABLE on it; the selection here
    /// takes all of model space, so both commands see every entity appended below.
    /// </summary>
    public static void Main()
    {
        Database db = new Database();
        // Grid lines of a two-row, two-column table: some ends stray by 0.01 or 0.02 from 30 or
        // 20, less than the 0.5 tolerance typed in below, while the right-hand vertical runs on to
        // 45.
        Line[] grid =
        {
            new Line(new Point3d(0, 0, 0), new Point3d(30, 0, 0)),
            new Line(new Point3d(0, 10, 0), new Point3d(30.01, 10, 0)),
            new Line(new Point3d(0, 20, 0), new Point3d(29.99, 20, 0)),
            new Line(new Point3d(0, 0, 0), new Point3d(0, 20, 0)),
            new Line(new Point3d(15, 0, 0), new Point3d(15, 20.02, 0)),
            new Line(new Point3d(30, 0, 0), new Point3d(30, 45, 0)),
        };
        Table table = new Table();
        table.SetSize(2, 2);
        table.SetTextString(0, 0, "Name");
        table.SetTextString(0, 1, "Size");
        // Row 1 holds formatted content; KDTABLE prints it through Cell.Content2Text, which the
        // tests show turns this form into Valve A.
        table.SetTextString(1, 0, @"{\T;Valve}\~A");
        table.SetTextString(1, 1, "DN50");
        using (Transaction trans = db.TransactionManager.StartTransaction())
        {
            BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
            BlockTableRecord frame = new BlockTableRecord { Name = "frame" };
            ObjectId frameId = bt.Add(frame);
            frame.AppendEntity(new Line(new Point3d(0, 0, 0), new Point3d(0, 5, 0)));
            BlockTableRecord ms = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
            foreach (Entity ent in grid.Concat(new Entity[]
            {
                new DBText { TextString = "Name", Position = new Point3d(2, 12, 0), Height = 2.5 },
                new DBText { TextString = "Valve", Position = new Point3d(2, 2, 0), Height = 2.5 },
                new BlockReference(new Point3d(40, 0, 0), frameId),
                table,
            }))
            {
                ms.AppendEntity(ent);
            }
            trans.Commit();
        }
        Document doc = new Document(db);
        Application.DocumentManager.MdiActiveDocument = doc;
        // Answers KDTAG's tolerance prompt; with the queue empty, GetDouble would cancel and KDTAG
        // would tag nothing.
        doc.Editor.TypedNumbers.Enqueue(0.5);
        Run("KDTAG");
        foreach (Line line in grid)
        {
            // Hyperlinks[0] holds the tag KDTAG wrote; a line left untagged would make the
            // collection's indexer throw ArgumentOutOfRangeException.
            Console.Write("\nline {0:0.##},{1:0.##} - {2:0.##},{3:0.##}: {4}", line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y, line.Hyperlinks[0].Name);
        }
        Run("KDTABLE");
        Console.WriteLine();
    }

    private static void Run(string command)
    {
        // Finds the method by its CommandMethod global name, as the host would; methods without
        // the attribute give null through ?., and First throws InvalidOperationException when no
        // method carries the name.
        MethodInfo method = typeof(KdTableCommands).GetMethods().First(m => m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName == command);
        method.Invoke(new KdTableCommands(), null);
    }
}
