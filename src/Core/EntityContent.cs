/*
 * Holds one drawing entity with its insertion point, rotation, orientation, alignment code, text,
 * height, vertical anchor and optional block reference, all as public fields.
 */
namespace com.valvotec.kdtable.Core
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;

    public class EntityContent
    {
        public Entity entity;
        public Point3d position;
        public double rotation;
        public bool isvertical;
        public int align;
        public BlockReference block;
        public string content;
        public double height;
        public double anchorY;

        public EntityContent()
        {
            this.rotation = 0.0;
            this.isvertical = false;
            // Alignment code 4 applies unless a caller sets another.
            this.align = 4;
        }
    }
}
