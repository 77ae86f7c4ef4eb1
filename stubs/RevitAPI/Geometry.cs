// Stands in for Revit's API: the geometry and units of Autodesk.Revit.DB, only what the add-in calls.
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ Zero => new XYZ();
        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public double DistanceTo(XYZ source) => Math.Sqrt(Math.Pow(X - source.X, 2) + Math.Pow(Y - source.Y, 2) + Math.Pow(Z - source.Z, 2));
    }

    /// <summary>A rigid transform: a rotation matrix and an origin.</summary>
    public class Transform
    {
        double[,] m = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
        public XYZ Origin { get; private set; } = XYZ.Zero;

        public static Transform CreateTranslation(XYZ vector) => new Transform { Origin = vector };

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            double l = axis.DistanceTo(XYZ.Zero), x = axis.X / l, y = axis.Y / l, z = axis.Z / l;
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var rotation = new Transform
            {
                m = new[,]
                {
                    { t * x * x + c, t * x * y - s * z, t * x * z + s * y },
                    { t * x * y + s * z, t * y * y + c, t * y * z - s * x },
                    { t * x * z - s * y, t * y * z + s * x, t * z * z + c },
                }
            };
            rotation.Origin = origin - rotation.Rotate(origin);
            return rotation;
        }

        XYZ Rotate(XYZ p) => new XYZ(
            m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z,
            m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z,
            m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z);

        public XYZ OfPoint(XYZ point) => Rotate(point) + Origin;

        public Transform Inverse
        {
            get
            {
                var inverse = new Transform();
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                        inverse.m[r, c] = m[c, r];
                inverse.Origin = XYZ.Zero - inverse.Rotate(Origin);
                return inverse;
            }
        }
    }

    public class GeometryObject { }

    public class Curve : GeometryObject
    {
        readonly XYZ[] ends;
        internal Curve(XYZ start, XYZ end) { ends = new[] { start, end }; }
        public XYZ GetEndPoint(int index) => ends[index];
        public double Length => ends[0].DistanceTo(ends[1]);
    }

    public class Line : Curve
    {
        Line(XYZ start, XYZ end) : base(start, end) { }
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2) => new Line(endpoint1, endpoint2);
    }

    public class Edge : GeometryObject
    {
        readonly Curve curve;
        /// <summary>Stand-in only: an edge along the curve.</summary>
        public Edge(Curve curve) { this.curve = curve; }
        public Curve AsCurve() => curve;
    }

    /// <summary>Holds the unit's label and its size per foot, Revit's internal length unit.</summary>
    public class ForgeTypeId
    {
        internal ForgeTypeId(string label, double perFoot) { Label = label; PerFoot = perFoot; }
        internal string Label { get; }
        internal double PerFoot { get; }
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Length { get; } = new ForgeTypeId("Length", 1);
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Feet { get; } = new ForgeTypeId("Feet", 1);
        public static ForgeTypeId Inches { get; } = new ForgeTypeId("Inches", 12);
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("Millimeters", 304.8);
        public static ForgeTypeId Centimeters { get; } = new ForgeTypeId("Centimeters", 30.48);
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("Meters", 0.3048);
    }

    public static class UnitUtils
    {
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * unitTypeId.PerFoot;
    }

    public static class LabelUtils
    {
        public static string GetLabelForUnit(ForgeTypeId unitTypeId) => unitTypeId.Label;
    }

    public class FormatOptions
    {
        readonly ForgeTypeId unitTypeId;
        public FormatOptions(ForgeTypeId unitTypeId, double accuracy) { this.unitTypeId = unitTypeId; Accuracy = accuracy; }
        public double Accuracy { get; }
        public ForgeTypeId GetUnitTypeId() => unitTypeId;
    }

    public class Units
    {
        readonly FormatOptions length;
        /// <summary>Stand-in only: a document's units, of which only lengths are kept.</summary>
        public Units(FormatOptions length) { this.length = length; }
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => length;
    }
}
