// Stand-in for AutoCAD's .NET API: entities (Autodesk.AutoCAD.DatabaseServices).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    /// <summary>
    /// Leaves out TextBottom, which AutoCAD's TextVerticalMode also defines, so this stub offers
    /// only base, middle and top vertical alignment.
    /// </summary>
    public enum TextVerticalMode { TextBase = 0, TextVerticalMid = 2, TextTop = 3 }
    /// <summary>
    /// Only TopLeft is defined, while AutoCAD names every attachment point; MText.Points still
    /// reads values 1 to 9 as a three-by-three grid.
    /// </summary>
    public enum AttachmentPoint { TopLeft = 1 }

    public abstract class Entity : DBObject
    {
        internal string layer;

        public string Layer
        {
            get => layer ?? "0";
            set
            {
                if (db != null && !db.Get<LayerTable>(db.LayerTableId).Has(value)) throw new Exception(ErrorStatus.KeyNotFound);
                layer = value;
            }
        }

        /// <summary>
        /// Set-only in this stub, unlike AutoCAD, where LayerId can also be read.
        /// </summary>
        public ObjectId LayerId { set => Layer = ((LayerTableRecord)value.GetObject(OpenMode.ForRead)).Name; }

        public int ColorIndex { get; set; } = 256;
        public bool Visible { get; set; } = true;
        public virtual Matrix3d CompoundObjectTransform => Matrix3d.Identity;
        /// <summary>
        /// Does nothing in this stub, unlike AutoCAD, where Draw draws the entity on screen.
        /// </summary>
        public void Draw() { }

        /// <summary>
        /// Built only from the points that Points yields. Text extents therefore rest on the rough
        /// width estimate, and bulged polyline segments on 16 sampled arc steps. AutoCAD gives
        /// extents from real font metrics and exact curves.
        /// </summary>
        public Extents3d GeometricExtents
        {
            get
            {
                Extents3d e = default;
                bool any = false;
                foreach (var p in Points(Matrix3d.Identity, 0))
                {
                    if (any) e.AddPoint(p); else e = new Extents3d(p, p);
                    any = true;
                }
                return any ? e : throw new Exception(ErrorStatus.InvalidExtents);
            }
        }

        /// <summary>The points that bound the entity, moved by m.</summary>
        internal abstract IEnumerable<Point3d> Points(Matrix3d m, int depth);
        public abstract void TransformBy(Matrix3d transform);

        internal static double Norm(double a)
        {
            a %= 2 * Math.PI;
            return a < 0 ? a + 2 * Math.PI : a;
        }

        /// <summary>Scale and rotation change that m makes to a direction at angle a in the XY plane.</summary>
        internal static void Turn(Matrix3d m, double a, out double scale, out double angle)
        {
            var v = new Vector3d(Math.Cos(a), Math.Sin(a), 0).TransformBy(m);
            scale = v.Length;
            angle = Norm(Math.Atan2(v.Y, v.X));
        }

        /// <summary>Corners of a box of width w and height h whose lower left is at x0,y0 from p, turned by rot.</summary>
        internal static IEnumerable<Point3d> Box(Matrix3d m, Point3d p, double rot, double x0, double y0, double w, double h)
        {
            double c = Math.Cos(rot), s = Math.Sin(rot);
            foreach (var (x, y) in new[] { (x0, y0), (x0 + w, y0), (x0 + w, y0 + h), (x0, y0 + h) })
                yield return m.Apply(new Point3d(p.X + x * c - y * s, p.Y + x * s + y * c, p.Z));
        }

        /// <summary>Rough width of a text line: full width for CJK characters, 0.7 of the height for others.</summary>
        internal static double TextWidth(string s, double height, double widthFactor) =>
            (s ?? "").Sum(ch => ch >= 0x2E80 ? 1.0 : 0.7) * height * widthFactor;
    }

    public class Line : Entity
    {
        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { StartPoint = pointer1; EndPoint = pointer2; }
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        internal override IEnumerable<Point3d> Points(Matrix3d m, int depth) => new[] { m.Apply(StartPoint), m.Apply(EndPoint) };
        public override void TransformBy(Matrix3d m) { StartPoint = m.Apply(StartPoint); EndPoint = m.Apply(EndPoint); }
    }

    public class Polyline : Entity
    {
        struct Vertex { public Point2d P; public double Bulge, StartWidth, EndWidth; }
        List<Vertex> vs = new List<Vertex>();

        public Polyline() { }
        public int NumberOfVertices => vs.Count;
        public bool Closed { get; set; }
        public double Elevation { get; set; }
        /// <summary>
        /// Normal is stored, but neither Points nor TransformBy reads it. Vertices are taken as
        /// world XY at Elevation, whereas AutoCAD places them in the plane that Normal defines.
        /// </summary>
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) =>
            vs.Insert(index, new Vertex { P = pt, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });
        public Point2d GetPoint2dAt(int index) => vs[index].P;
        public Point3d GetPoint3dAt(int index) => new Point3d(vs[index].P.X, vs[index].P.Y, Elevation);
        public void SetPointAt(int index, Point2d pt) { var v = vs[index]; v.P = pt; vs[index] = v; }
        public double GetBulgeAt(int index) => vs[index].Bulge;
        public void SetBulgeAt(int index, double bulge) { var v = vs[index]; v.Bulge = bulge; vs[index] = v; }
        public double GetStartWidthAt(int index) => vs[index].StartWidth;
        public double GetEndWidthAt(int index) => vs[index].EndWidth;
        internal void SetWidth(int index, bool start, double w) { var v = vs[index]; if (start) v.StartWidth = w; else v.EndWidth = w; vs[index] = v; }
        int Segments => Closed ? vs.Count : Math.Max(0, vs.Count - 1);

        internal override IEnumerable<Point3d> Points(Matrix3d m, int depth)
        {
            for (int i = 0; i < vs.Count; i++)
            {
                yield return m.Apply(GetPoint3dAt(i));
                if (i >= Segments || vs[i].Bulge == 0) continue;
                // Points along the arc of a bulged segment.
                Point2d a = vs[i].P, b = vs[(i + 1) % vs.Count].P;
                double theta = 4 * Math.Atan(vs[i].Bulge), c = a.GetDistanceTo(b), r = c / (2 * Math.Sin(theta / 2));
                var mid = new Point2d((a.X + b.X) / 2, (a.Y + b.Y) / 2);
                var n = new Vector2d(-(b.Y - a.Y) / c, (b.X - a.X) / c);
                var ctr = mid + n * (r * Math.Cos(theta / 2));
                double a0 = Math.Atan2(a.Y - ctr.Y, a.X - ctr.X), rr = Math.Abs(r);
                for (int k = 1; k < 16; k++)
                {
                    double t = a0 + theta * k / 16;
                    yield return m.Apply(new Point3d(ctr.X + rr * Math.Cos(t), ctr.Y + rr * Math.Sin(t), Elevation));
                }
            }
        }

        public override void TransformBy(Matrix3d m)
        {
            bool mirror = m.Determinant < 0;
            for (int i = 0; i < vs.Count; i++)
            {
                var p = m.Apply(GetPoint3dAt(i));
                var v = vs[i];
                v.P = new Point2d(p.X, p.Y);
                if (mirror) v.Bulge = -v.Bulge;
                vs[i] = v;
                if (i == 0) Elevation = p.Z;
            }
        }

        internal override void CopyLists() => vs = new List<Vertex>(vs);
    }

    public class DBText : Entity
    {
        Point3d position;
        double rotation;
        public Point3d Position { get => IsDefaultAlignment ? position : Aligned(); set => position = value; }
        public Point3d AlignmentPoint { get; set; }
        public string TextString { get; set; } = "";
        public double Height { get; set; } = 2.5;
        public double Rotation { get => rotation; set => rotation = Norm(value); }
        public double WidthFactor { get; set; } = 1;
        public double Oblique { get; set; }
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public bool IsDefaultAlignment => HorizontalMode == TextHorizontalMode.TextLeft && VerticalMode == TextVerticalMode.TextBase;

        double Width => TextWidth(TextString, Height, WidthFactor);

        Point3d Aligned()
        {
            if (HorizontalMode == TextHorizontalMode.TextAlign || HorizontalMode == TextHorizontalMode.TextFit) return position;
            double w = Width, dx = 0, dy = 0;
            if (HorizontalMode == TextHorizontalMode.TextCenter || HorizontalMode == TextHorizontalMode.TextMid) dx = -w / 2;
            if (HorizontalMode == TextHorizontalMode.TextRight) dx = -w;
            if (VerticalMode == TextVerticalMode.TextVerticalMid || HorizontalMode == TextHorizontalMode.TextMid) dy = -Height / 2;
            if (VerticalMode == TextVerticalMode.TextTop) dy = -Height;
            double c = Math.Cos(rotation), s = Math.Sin(rotation);
            return AlignmentPoint + new Vector3d(dx * c - dy * s, dx * s + dy * c, 0);
        }

        internal override IEnumerable<Point3d> Points(Matrix3d m, int depth) => Box(m, Position, rotation, 0, 0, Width, Height);

        public override void TransformBy(Matrix3d m)
        {
            var p = m.Apply(Position);
            Turn(m, rotation, out var s, out var a);
            AlignmentPoint = m.Apply(AlignmentPoint);
            position = p;
            rotation = a;
            Height *= s;
        }
    }

    public class MText : Entity
    {
        double rotation;
        public Point3d Location { get; set; }
        public string Contents { get; set; } = "";
        public double TextHeight { get; set; } = 2.5;
        public double Width { get; set; }
        public double Rotation { get => rotation; set => rotation = Norm(value); }
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;

        /// <summary>Contents without format codes; paragraph breaks become "\r\n".</summary>
        public string Text
        {
            get
            {
                var s = Contents ?? "";
                var b = new StringBuilder();
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    if (c == '{' || c == '}') continue;
                    if (c != '\\' || i + 1 >= s.Length) { b.Append(c); continue; }
                    char n = s[++i];
                    int semi = s.IndexOf(';', i);
                    switch (n)
                    {
                        case 'P': b.Append("\r\n"); break;
                        case '~': b.Append(' '); break;
                        case 'S': if (semi > 0) { b.Append(s.Substring(i + 1, semi - i - 1).Replace('^', '/').Replace('#', '/')); i = semi; } break;
                        case 'U':
                            if (i + 5 < s.Length && s[i + 1] == '+') { b.Append((char)Convert.ToInt32(s.Substring(i + 2, 4), 16)); i += 5; }
                            break;
                        case 'f': case 'F': case 'H': case 'C': case 'c': case 'W': case 'Q': case 'T': case 'A': case 'p':
                            if (semi > 0) i = semi;
                            break;
                        case 'L': case 'l': case 'O': case 'o': case 'K': case 'k': case 'N': break;
                        default: b.Append(n); break;
                    }
                }
                return b.ToString();
            }
        }

        internal override IEnumerable<Point3d> Points(Matrix3d m, int depth)
        {
            var lines = Text.Replace("\r", "").Split('\n');
            double w = Width > 0 ? Width : lines.Max(l => TextWidth(l, TextHeight, 1));
            double h = lines.Length * TextHeight + (lines.Length - 1) * TextHeight * 2 / 3;
            int a = (int)Attachment - 1;
            return Box(m, Location, rotation, -w * (a % 3) / 2, -h + h * (a / 3) / 2, w, h);
        }

        public override void TransformBy(Matrix3d m)
        {
            Turn(m, rotation, out var s, out var a);
            Location = m.Apply(Location);
            rotation = a;
            TextHeight *= s;
            Width *= s;
        }
    }

    public class BlockReference : Entity
    {
        double rotation;
        public BlockReference(Point3d position, ObjectId blockTableRecord) { Position = position; BlockTableRecord = blockTableRecord; }
        public Point3d Position { get; set; }
        public double Rotation { get => rotation; set => rotation = Norm(value); }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1);
        /// <summary>
        /// Normal is stored, but BlockTransform and TransformBy ignore it and always rotate about
        /// the world Z axis. In AutoCAD the normal sets the plane of the insertion.
        /// </summary>
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public ObjectId BlockTableRecord { get; set; }
        public string Name => Definition?.Name ?? throw new Exception(ErrorStatus.NullObjectId);
        BlockTableRecord Definition => BlockTableRecord.Obj as BlockTableRecord;

        public Matrix3d BlockTransform
        {
            get
            {
                var o = Definition?.Origin ?? Point3d.Origin;
                var sc = new Matrix3d(new double[] { ScaleFactors.X, 0, 0, 0, 0, ScaleFactors.Y, 0, 0, 0, 0, ScaleFactors.Z, 0, 0, 0, 0, 1 });
                return Matrix3d.Displacement(Position.GetAsVector()) * Matrix3d.Rotation(rotation, Vector3d.ZAxis, Point3d.Origin)
                    * sc * Matrix3d.Displacement(-o.GetAsVector());
            }
        }

        public override Matrix3d CompoundObjectTransform => BlockTransform;

        internal override IEnumerable<Point3d> Points(Matrix3d m, int depth)
        {
            var d = Definition;
            if (d == null || depth > 32) return Enumerable.Empty<Point3d>();
            var t = m * BlockTransform;
            return d.Live.SelectMany(e => e.Points(t, depth + 1)).ToList();
        }

        public override void TransformBy(Matrix3d m)
        {
            Turn(m, rotation, out var s, out var a);
            Position = m.Apply(Position);
            rotation = a;
            ScaleFactors = new Scale3d(ScaleFactors.X * s, ScaleFactors.Y * s, ScaleFactors.Z * s);
        }
    }

    /// <summary>
    /// An empty class that does not derive from Entity, unlike AutoCAD's Surface, which is an
    /// entity with its own geometry members.
    /// </summary>
    public class Surface { }
}
