/*
 * Stand-in for the AutoCAD .NET API (Geometry and Runtime): no registry serves the host, so this
 * holds only the members that the plug-in calls, working on plain numbers.
 */
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Point3d operator +(Point3d point, Vector3d vector) =>
            new Point3d(point.X + vector.X, point.Y + vector.Y, point.Z + vector.Z);

        public static Vector3d operator -(Point3d end, Point3d start) =>
            new Vector3d(end.X - start.X, end.Y - start.Y, end.Z - start.Z);
    }

    public struct Vector3d
    {
        public static readonly Vector3d XAxis = new Vector3d(1, 0, 0);
        public static readonly Vector3d YAxis = new Vector3d(0, 1, 0);

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    /// <summary>
    /// A transform; the stand-in's block references are neither scaled nor rotated, so it only moves.
    /// </summary>
    public struct Matrix3d
    {
        internal Matrix3d(Vector3d offset)
        {
            Offset = offset;
        }

        internal Vector3d Offset { get; }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Marks a method as a command of the drawing program under its global name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }
}
