/*
 * Stand-in for the AutoCAD .NET API (DatabaseServices): a drawing kept in memory. An ObjectId
 * points straight at its object, a transaction hands objects out by id and erases what it created
 * when it ends without Commit, and a block reference explodes into moved copies of its block
 * definition's entities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public enum TextHorizontalMode
    {
        TextLeft = 0,
        TextMid = 4
    }

    public enum TextVerticalMode
    {
        TextBase = 0,
        TextVerticalMid = 2
    }

    public enum AttachmentPoint
    {
        TopLeft = 1,
        BottomCenter = 8
    }

    public struct ObjectId
    {
        public static readonly ObjectId Null = new ObjectId();

        internal ObjectId(DBObject target)
        {
            Target = target;
        }

        internal DBObject Target { get; }
    }

    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max)
        {
            MinPoint = min;
            MaxPoint = max;
        }

        public Point3d MinPoint { get; }
        public Point3d MaxPoint { get; }
    }

    public class DBObject : IDisposable
    {
        public ObjectId ObjectId { get; private set; }
        internal bool IsErased;

        internal ObjectId AddToDatabase()
        {
            return ObjectId = new ObjectId(this);
        }

        /// <summary>
        /// Does nothing here; in AutoCAD, disposing a DBObject releases the native object it wraps.
        /// </summary>
        public void Dispose()
        {
        }

        public virtual object Clone()
        {
            DBObject copy = (DBObject)MemberwiseClone();
            copy.ObjectId = ObjectId.Null;
            return copy;
        }
    }

    public class DBObjectCollection : Collection<DBObject>
    {
    }

    public class HyperLink
    {
        public string Name { get; set; }
    }

    public class HyperLinkCollection : Collection<HyperLink>
    {
    }

    public class Entity : DBObject
    {
        private HyperLinkCollection hyperlinks = new HyperLinkCollection();

        public HyperLinkCollection Hyperlinks
        {
            get { return hyperlinks; }
        }

        public override object Clone()
        {
            Entity copy = (Entity)base.Clone();
            copy.hyperlinks = new HyperLinkCollection();
            foreach (HyperLink link in hyperlinks)
            {
                copy.hyperlinks.Add(new HyperLink { Name = link.Name });
            }
            return copy;
        }

        internal virtual void Move(Vector3d offset)
        {
        }
    }

    public class Line : Entity
    {
        public Line(Point3d start, Point3d end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }

        internal override void Move(Vector3d offset)
        {
            StartPoint += offset;
            EndPoint += offset;
        }
    }

    public class DBText : Entity
    {
        public string TextString { get; set; }
        public Point3d Position { get; set; }
        public double Height { get; set; }
        public double WidthFactor { get; set; } = 1;
        public double Rotation { get; set; }
        public double Thickness { get; set; }
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }

        internal override void Move(Vector3d offset)
        {
            Position += offset;
        }
    }

    public class AttributeDefinition : DBText
    {
        public string Tag { get; set; }
    }

    public class AttributeReference : DBText
    {
        public bool IsConstant { get; set; }
        public string Tag { get; set; }

        /// <summary>
        /// Takes the definition's tag, text and text settings, placed by the block reference's transform.
        /// </summary>
        public void SetAttributeFromBlock(AttributeDefinition definition, Matrix3d blockTransform)
        {
            Tag = definition.Tag;
            TextString = definition.TextString;
            Height = definition.Height;
            WidthFactor = definition.WidthFactor;
            Rotation = definition.Rotation;
            Thickness = definition.Thickness;
            HorizontalMode = definition.HorizontalMode;
            VerticalMode = definition.VerticalMode;
            Position = definition.Position + blockTransform.Offset;
        }
    }

    /// <summary>
    /// A block reference's attributes by id; an appended attribute gets its id at once.
    /// </summary>
    public class AttributeCollection : Collection<ObjectId>
    {
        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            ObjectId id = attribute.AddToDatabase();
            Add(id);
            return id;
        }
    }

    public class MText : Entity
    {
        public Point3d Location { get; set; }
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;

        /// <summary>
        /// The stand-in lays out no text, so the extents are the host's to give; null without them.
        /// </summary>
        public Extents3d? Bounds { get; set; }

        internal override void Move(Vector3d offset)
        {
            Location += offset;
            if (Bounds != null)
            {
                Bounds = new Extents3d(Bounds.Value.MinPoint + offset, Bounds.Value.MaxPoint + offset);
            }
        }
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
        }

        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; }
        public AttributeCollection AttributeCollection { get; } = new AttributeCollection();

        public Matrix3d BlockTransform
        {
            get { return new Matrix3d(Position - new Point3d()); }
        }

        public void Explode(DBObjectCollection entitySet)
        {
            foreach (Entity ent in ((BlockTableRecord)BlockTableRecord.Target).Entities)
            {
                Entity part = (Entity)ent.Clone();
                part.Move(BlockTransform.Offset);
                entitySet.Add(part);
            }
        }

        internal override void Move(Vector3d offset)
        {
            Position += offset;
        }
    }

    /// <summary>
    /// An AutoCAD Table: a grid of cell texts.
    /// </summary>
    public class Table : Entity
    {
        private string[,] texts = new string[0, 0];

        public int NumRows
        {
            get { return texts.GetLength(0); }
        }

        public int NumColumns
        {
            get { return texts.GetLength(1); }
        }

        public void SetSize(int rows, int columns)
        {
            texts = new string[rows, columns];
        }

        public void SetTextString(int row, int column, string value)
        {
            texts[row, column] = value;
        }

        public string TextString(int row, int column)
        {
            return texts[row, column] ?? "";
        }
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";
        private readonly List<Entity> entities = new List<Entity>();

        public string Name { get; set; }

        internal IEnumerable<Entity> Entities
        {
            get { return entities.Where(ent => !ent.IsErased); }
        }

        public ObjectId AppendEntity(Entity entity)
        {
            entities.Add(entity);
            return entity.AddToDatabase();
        }
    }

    public class BlockTable : DBObject
    {
        private readonly List<BlockTableRecord> records = new List<BlockTableRecord>();

        public ObjectId this[string name]
        {
            // A missing name throws KeyNotFoundException here, where AutoCAD throws its own
            // Runtime.Exception with the eKeyNotFound status.
            get { return (Find(name) ?? throw new KeyNotFoundException(name)).ObjectId; }
        }

        public bool Has(string name)
        {
            return Find(name) != null;
        }

        public ObjectId Add(BlockTableRecord record)
        {
            records.Add(record);
            return record.AddToDatabase();
        }

        private BlockTableRecord Find(string name)
        {
            return records.FirstOrDefault(r => !r.IsErased && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class TextStyleTable : DBObject
    {
    }

    public class Database
    {
        public Database()
        {
            BlockTable blocks = new BlockTable();
            blocks.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            BlockTableId = blocks.AddToDatabase();
            TextStyleTableId = new TextStyleTable().AddToDatabase();
        }

        public ObjectId BlockTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public TransactionManager TransactionManager { get; } = new TransactionManager();
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Transaction : IDisposable
    {
        private readonly List<DBObject> created = new List<DBObject>();
        private bool committed;

        /// <summary>
        /// The open mode is ignored, so objects fetched ForRead can be changed freely; AutoCAD
        /// throws eNotOpenForWrite when an object opened ForRead is modified.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            if (id.Target == null || id.Target.IsErased)
            {
                throw new InvalidOperationException("No object for this ObjectId.");
            }
            return id.Target;
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (add)
            {
                created.Add(obj);
            }
        }

        public void Commit()
        {
            committed = true;
        }

        public void Dispose()
        {
            if (!committed)
            {
                // Ending without Commit erases only objects registered through
                // AddNewlyCreatedDBObject; changes to objects already in the drawing stay, while
                // AutoCAD's abort undoes those too.
                created.ForEach(obj => obj.IsErased = true);
            }
        }
    }
}
