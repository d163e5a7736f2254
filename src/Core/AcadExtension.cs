/*
 * Extension methods the table code calls on lines and extents: the near-horizontal or
 * near-vertical checks, and the row or column tag that a line keeps as the name of a hyperlink.
 */
namespace com.valvotec.kdtable.Core
{
    using System;
    using System.Linq;

    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;

    public static class AcadExtension
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when the line is nearly horizontal or nearly vertical; a zero-length line is not.
        /// </summary>
        public static bool IsHorizontalOrVertical(this Line line)
        {
            Vector3d d = line.EndPoint - line.StartPoint;
            bool zeroX = Math.Abs(d.X) < Tolerance;
            bool zeroY = Math.Abs(d.Y) < Tolerance;
            return zeroX != zeroY;
        }

        /// <summary>
        /// True when the line's direction is parallel to the axis within the tolerance.
        /// </summary>
        public static bool IsParallelTo(this Line line, Vector3d axis)
        {
            Vector3d d = line.EndPoint - line.StartPoint;
            double cx = d.Y * axis.Z - d.Z * axis.Y;
            double cy = d.Z * axis.X - d.X * axis.Z;
            double cz = d.X * axis.Y - d.Y * axis.X;
            double lengths = Math.Sqrt((d.X * d.X + d.Y * d.Y + d.Z * d.Z) * (axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z));
            return lengths > 0 && Math.Sqrt(cx * cx + cy * cy + cz * cz) < Tolerance * lengths;
        }

        /// <summary>
        /// Writes the tag as the name of the line's hyperlink at index, adding hyperlinks up to it.
        /// </summary>
        public static void SetTag(this Line line, string tag, int index)
        {
            while (line.Hyperlinks.Count <= index)
            {
                line.Hyperlinks.Add(new HyperLink());
            }
            line.Hyperlinks[index].Name = tag;
        }

        /// <summary>
        /// The number at the start of the line's tag ("3X" gives 3), 0 when it has none.
        /// </summary>
        public static int TagIndex(this Line line)
        {
            int index = 0;
            if (line.Hyperlinks.Count > 0 && line.Hyperlinks[0].Name != null)
            {
                int.TryParse(new string(line.Hyperlinks[0].Name.TakeWhile(char.IsDigit).ToArray()), out index);
            }
            return index;
        }

        public static Point3d GetCenter(this Extents3d extents)
        {
            return new Point3d((extents.MinPoint.X + extents.MaxPoint.X) / 2, (extents.MinPoint.Y + extents.MaxPoint.Y) / 2, (extents.MinPoint.Z + extents.MaxPoint.Z) / 2);
        }
    }
}
