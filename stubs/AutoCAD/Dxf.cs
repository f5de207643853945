// Stand-in for AutoCAD's .NET API: DXF out and in for a subset (Autodesk.AutoCAD.DatabaseServices.Database).
// Subset: HEADER ($CLAYER), TABLES (LAYER, APPID), BLOCKS, ENTITIES with LINE, LWPOLYLINE, TEXT, MTEXT, INSERT,
// each with handle, layer, colour and XData. UTF-8 text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Database
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static string Num(double d) => d.ToString("R", Inv);
        static double Rad(double deg) => deg * Math.PI / 180;

        /// <summary>Degrees that read back to exactly the same radians.</summary>
        static double Deg(double rad)
        {
            double d = rad * 180 / Math.PI;
            for (int i = 0; i < 8 && d > 0 && Rad(d) != rad; i++)
                d = BitConverter.Int64BitsToDouble(BitConverter.DoubleToInt64Bits(d) + (Rad(d) < rad ? 1 : -1));
            return d;
        }

        /// <summary>Writes the drawing as ASCII DXF; numbers are written in full, whatever the precision.</summary>
        public void DxfOut(string fileName, int precision, DwgVersion dwgVersion)
        {
            var w = new StringBuilder();
            void P(int code, object v) => w.Append(code.ToString().PadLeft(3)).Append('\n').Append(v is double d ? Num(d) : Convert.ToString(v, Inv)).Append('\n');
            void Pt(int code, Point3d p) { P(code, p.X); P(code + 10, p.Y); P(code + 20, p.Z); }
            var lt = Get<LayerTable>(LayerTableId);
            var rt = Get<RegAppTable>(RegAppTableId);
            var bt = Get<BlockTable>(BlockTableId);

            P(0, "SECTION"); P(2, "HEADER");
            // The dwgVersion argument is ignored and the same version marker is always written,
            // whereas AutoCAD's DxfOut writes the file in the DWG version passed in.
            P(9, "$ACADVER"); P(1, "AC1024");
            P(9, "$CLAYER"); P(8, Get<LayerTableRecord>(Clayer)?.Name ?? "0");
            P(0, "ENDSEC");

            P(0, "SECTION"); P(2, "TABLES");
            P(0, "TABLE"); P(2, "LAYER"); P(5, lt.Handle); P(70, lt.records.Count(r => !r.IsErased));
            foreach (LayerTableRecord l in lt.records.Where(r => !r.IsErased))
            {
                P(0, "LAYER"); P(5, l.Handle); P(100, "AcDbSymbolTableRecord"); P(100, "AcDbLayerTableRecord"); P(2, l.Name);
                P(70, (l.IsFrozen ? 1 : 0) | (l.IsLocked ? 4 : 0)); P(62, l.IsOff ? -l.Color.ColorIndex : l.Color.ColorIndex);
                // Every layer is written with the linetype Continuous, whatever its own linetype,
                // unlike AutoCAD, which writes each layer's actual linetype.
                P(6, "Continuous"); P(290, l.IsPlottable ? 1 : 0);
            }
            P(0, "ENDTAB");
            P(0, "TABLE"); P(2, "APPID"); P(5, rt.Handle); P(70, rt.records.Count(r => !r.IsErased));
            foreach (var a in rt.records.Where(r => !r.IsErased))
            {
                P(0, "APPID"); P(5, a.Handle); P(100, "AcDbSymbolTableRecord"); P(100, "AcDbRegAppTableRecord"); P(2, a.Name); P(70, 0);
            }
            P(0, "ENDTAB");
            P(0, "ENDSEC");

            void Ent(Entity e)
            {
                P(0, RXClass.Of(e.GetType()).DxfName); P(5, e.Handle); P(100, "AcDbEntity"); P(8, e.Layer);
                if (e.ColorIndex != 256) P(62, e.ColorIndex);
                if (!e.Visible) P(60, 1);
                switch (e)
                {
                    case Line l:
                        P(100, "AcDbLine"); Pt(10, l.StartPoint); Pt(11, l.EndPoint);
                        break;
                    case Polyline pl:
                        P(100, "AcDbPolyline"); P(90, pl.NumberOfVertices); P(70, pl.Closed ? 1 : 0);
                        if (pl.Elevation != 0) P(38, pl.Elevation);
                        for (int i = 0; i < pl.NumberOfVertices; i++)
                        {
                            P(10, pl.GetPoint2dAt(i).X); P(20, pl.GetPoint2dAt(i).Y);
                            if (pl.GetStartWidthAt(i) != 0 || pl.GetEndWidthAt(i) != 0) { P(40, pl.GetStartWidthAt(i)); P(41, pl.GetEndWidthAt(i)); }
                            if (pl.GetBulgeAt(i) != 0) P(42, pl.GetBulgeAt(i));
                        }
                        if (pl.Normal != Vector3d.ZAxis) Pt(210, new Point3d(pl.Normal.X, pl.Normal.Y, pl.Normal.Z));
                        break;
                    case DBText t:
                        P(100, "AcDbText"); Pt(10, t.Position); P(40, t.Height); P(1, t.TextString);
                        if (t.Rotation != 0) P(50, Deg(t.Rotation));
                        if (t.WidthFactor != 1) P(41, t.WidthFactor);
                        if (t.Oblique != 0) P(51, Deg(t.Oblique));
                        if (t.HorizontalMode != 0) P(72, (int)t.HorizontalMode);
                        if (!t.IsDefaultAlignment) Pt(11, t.AlignmentPoint);
                        P(100, "AcDbText");
                        if (t.VerticalMode != 0) P(73, (int)t.VerticalMode);
                        break;
                    case MText m:
                        P(100, "AcDbMText"); Pt(10, m.Location); P(40, m.TextHeight); P(41, m.Width); P(71, (int)m.Attachment);
                        P(1, m.Contents.Replace("\r\n", "\\P").Replace("\n", "\\P"));
                        if (m.Rotation != 0) P(50, m.Rotation);
                        break;
                    case BlockReference r:
                        P(100, "AcDbBlockReference"); P(2, r.Name); Pt(10, r.Position);
                        if (r.ScaleFactors != new Scale3d(1)) { P(41, r.ScaleFactors.X); P(42, r.ScaleFactors.Y); P(43, r.ScaleFactors.Z); }
                        if (r.Rotation != 0) P(50, Deg(r.Rotation));
                        if (r.Normal != Vector3d.ZAxis) Pt(210, new Point3d(r.Normal.X, r.Normal.Y, r.Normal.Z));
                        break;
                }
                foreach (var tv in e.xdata)
                {
                    if (tv.TypeCode >= 1010 && tv.TypeCode < 1020) Pt(tv.TypeCode, (Point3d)tv.Value);
                    else if (tv.TypeCode == 1004) P(1004, BitConverter.ToString((byte[])tv.Value).Replace("-", ""));
                    else if (tv.TypeCode >= 1040 && tv.TypeCode <= 1042) P(tv.TypeCode, Convert.ToDouble(tv.Value));
                    else P(tv.TypeCode, tv.Value);
                }
            }

            P(0, "SECTION"); P(2, "BLOCKS");
            foreach (BlockTableRecord b in bt.records.Where(r => !r.IsErased && r.ObjectId != CurrentSpaceModel))
            {
                P(0, "BLOCK"); P(5, b.Handle); P(100, "AcDbEntity"); P(8, "0"); P(100, "AcDbBlockBegin"); P(2, b.Name); P(70, 0);
                Pt(10, b.Origin); P(3, b.Name); P(1, "");
                if (!string.IsNullOrEmpty(b.Comments)) P(4, b.Comments);
                foreach (var e in b.Live) Ent(e);
                P(0, "ENDBLK"); P(100, "AcDbEntity"); P(8, "0"); P(100, "AcDbBlockEnd");
            }
            P(0, "ENDSEC");
            P(0, "SECTION"); P(2, "ENTITIES");
            foreach (var e in Get<BlockTableRecord>(CurrentSpaceModel).Live) Ent(e);
            P(0, "ENDSEC");
            P(0, "EOF");
            File.WriteAllText(fileName, w.ToString(), new UTF8Encoding(false));
        }

        ObjectId CurrentSpaceModel => Get<BlockTable>(BlockTableId)[BlockTableRecord.ModelSpace];

        /// <summary>Reads an ASCII DXF file of the subset into this database, replacing its content. Handles of the file are kept.</summary>
        public void DxfIn(string fileName, string logFilename)
        {
            // The logFilename argument is never used, so no log file is written, whereas AutoCAD's
            // DxfIn writes its log to that file.
            var lines = File.ReadAllLines(fileName, Encoding.UTF8);
            var recs = new List<(string Type, List<(int Code, string Value)> Groups)>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, Inv, out var code)) throw new Exception(ErrorStatus.BadDxfSequence, "bad group code at line " + (i + 1));
                if (code == 0) recs.Add((lines[i + 1].Trim(), new List<(int, string)>()));
                else if (recs.Count > 0) recs[recs.Count - 1].Groups.Add((code, lines[i + 1]));
            }
            long H(string s) => long.TryParse(s?.Trim(), NumberStyles.HexNumber, Inv, out var h) ? h : 0;
            long maxH = recs.SelectMany(r => r.Groups).Where(g => g.Code == 5).Select(g => H(g.Value)).DefaultIfEmpty(0).Max();
            Build(maxH + 1);

            var lt = Get<LayerTable>(LayerTableId);
            var rt = Get<RegAppTable>(RegAppTableId);
            var bt = Get<BlockTable>(BlockTableId);
            var inserts = new List<(BlockReference Ref, string Name)>();
            string section = null, clayer = null;
            BlockTableRecord block = null;
            void Layer(string name) { if (!lt.Has(name)) lt.Add(new LayerTableRecord { Name = name }); }

            foreach (var (type, g) in recs)
            {
                string S(int c) => g.Where(x => x.Code == c).Select(x => x.Value).FirstOrDefault();
                double D(int c, double d = 0) => S(c) is string v ? double.Parse(v.Trim(), Inv) : d;
                int I(int c, int d = 0) => S(c) is string v ? int.Parse(v.Trim(), Inv) : d;
                if (type == "EOF") break;
                if (type == "SECTION")
                {
                    section = S(2)?.Trim();
                    for (int i = 0; i + 1 < g.Count; i++) if (g[i].Code == 9 && g[i].Value.Trim() == "$CLAYER") clayer = g[i + 1].Value.Trim();
                }
                else if (type == "ENDSEC") section = null;
                else if (type == "ENDBLK") block = null;
                else if (type == "TABLE") Rehandle(S(2)?.Trim() == "LAYER" ? lt : S(2)?.Trim() == "APPID" ? (DBObject)rt : bt, H(S(5)));
                else if (type == "LAYER" && section == "TABLES")
                {
                    var l = (LayerTableRecord)lt.Find(S(2));
                    if (l == null) lt.Add(l = new LayerTableRecord { Name = S(2) }, H(S(5))); else Rehandle(l, H(S(5)));
                    int c = I(62, 7), f = I(70);
                    l.Color = Color.FromColorIndex(ColorMethod.ByAci, (short)Math.Abs(c));
                    l.IsOff = c < 0; l.IsFrozen = (f & 1) != 0; l.IsLocked = (f & 4) != 0; l.IsPlottable = I(290, 1) != 0;
                }
                else if (type == "APPID" && section == "TABLES")
                {
                    if (!rt.Has(S(2))) rt.Add(new RegAppTableRecord { Name = S(2) }, H(S(5))); else Rehandle(rt.Find(S(2)), H(S(5)));
                }
                else if (type == "BLOCK")
                {
                    var name = S(2);
                    block = bt.Has(name) ? Get<BlockTableRecord>(bt[name]) : null;
                    if (block == null) bt.Add(block = new BlockTableRecord { Name = name }, H(S(5))); else Rehandle(block, H(S(5)));
                    block.Origin = new Point3d(D(10), D(20), D(30));
                    if (S(4) != null) block.Comments = S(4);
                }
                else if (section == "BLOCKS" || section == "ENTITIES")
                {
                    var e = ReadEntity(type, g, out var blockName);
                    if (e == null) continue;
                    Layer(e.layer);
                    foreach (var tv in e.xdata.Where(x => x.TypeCode == 1001)) if (!rt.Has((string)tv.Value)) rt.Add(new RegAppTableRecord { Name = (string)tv.Value });
                    var owner = section == "BLOCKS" && block != null ? block
                        : Get<BlockTableRecord>(bt[I(67) == 1 ? BlockTableRecord.PaperSpace : BlockTableRecord.ModelSpace]);
                    owner.Append(e, H(S(5)));
                    if (e is BlockReference r) inserts.Add((r, blockName));
                }
            }
            foreach (var (r, name) in inserts)
                if (bt.Has(name)) r.BlockTableRecord = bt[name]; else r.Erase();
            if (clayer != null && lt.Has(clayer)) Clayer = lt[clayer];
        }

        static Entity ReadEntity(string type, List<(int Code, string Value)> g, out string blockName)
        {
            blockName = null;
            Entity e;
            switch (type)
            {
                case "LINE": e = new Line(); break;
                case "LWPOLYLINE": e = new Polyline(); break;
                case "TEXT": e = new DBText(); break;
                case "MTEXT": e = new MText(); break;
                case "INSERT": e = new BlockReference(Point3d.Origin, ObjectId.Null); break;
                // Entity types other than these five are dropped when reading, so their objects
                // are lost, while AutoCAD's DxfIn reads every entity type in the file.
                default: return null;
            }
            int xd = g.FindIndex(x => x.Code == 1001);
            var body = xd < 0 ? g : g.Take(xd).ToList();
            double X = 0, Y = 0, Z = 0, X1 = 0, Y1 = 0, Z1 = 0, Nx = 0, Ny = 0, Nz = 1, Sx = 1, Sy = 1, Sz = 1;
            var contents = new StringBuilder();
            e.layer = "0";
            foreach (var (c, raw) in body)
            {
                var v = raw.Trim();
                double d() => double.Parse(v, Inv);
                switch (c)
                {
                    case 8: e.layer = v; continue;
                    case 62: e.ColorIndex = int.Parse(v, Inv); continue;
                    case 60: e.Visible = v != "1"; continue;
                    case 10: X = d(); if (e is Polyline p0) p0.AddVertexAt(p0.NumberOfVertices, new Point2d(X, 0), 0, 0, 0); continue;
                    case 20: Y = d(); if (e is Polyline p1) p1.SetPointAt(p1.NumberOfVertices - 1, new Point2d(X, Y)); continue;
                    case 30: Z = d(); continue;
                    case 11: X1 = d(); continue;
                    case 21: Y1 = d(); continue;
                    case 31: Z1 = d(); continue;
                    case 210: Nx = d(); continue;
                    case 220: Ny = d(); continue;
                    case 230: Nz = d(); continue;
                }
                switch (e)
                {
                    case Polyline p:
                        if (c == 70) p.Closed = (int.Parse(v, Inv) & 1) != 0;
                        else if (c == 38) p.Elevation = d();
                        else if (c == 42 && p.NumberOfVertices > 0) p.SetBulgeAt(p.NumberOfVertices - 1, d());
                        else if ((c == 40 || c == 41) && p.NumberOfVertices > 0) p.SetWidth(p.NumberOfVertices - 1, c == 40, d());
                        break;
                    case DBText t:
                        if (c == 1) t.TextString = raw;
                        else if (c == 40) t.Height = d();
                        else if (c == 41) t.WidthFactor = d();
                        else if (c == 50) t.Rotation = Rad(d());
                        else if (c == 51) t.Oblique = Rad(d());
                        else if (c == 72) t.HorizontalMode = (TextHorizontalMode)int.Parse(v, Inv);
                        else if (c == 73) t.VerticalMode = (TextVerticalMode)int.Parse(v, Inv);
                        break;
                    case MText m:
                        if (c == 1 || c == 3) contents.Append(raw);
                        else if (c == 40) m.TextHeight = d();
                        else if (c == 41) m.Width = d();
                        else if (c == 71) m.Attachment = (AttachmentPoint)int.Parse(v, Inv);
                        else if (c == 50) m.Rotation = d();
                        break;
                    case BlockReference r:
                        if (c == 2) blockName = raw;
                        else if (c == 41) Sx = d();
                        else if (c == 42) Sy = d();
                        else if (c == 43) Sz = d();
                        else if (c == 50) r.Rotation = Rad(d());
                        break;
                }
            }
            var normal = new Vector3d(Nx, Ny, Nz);
            switch (e)
            {
                case Line l: l.StartPoint = new Point3d(X, Y, Z); l.EndPoint = new Point3d(X1, Y1, Z1); break;
                case Polyline p: p.Normal = normal; break;
                case DBText t: t.Position = new Point3d(X, Y, Z); t.AlignmentPoint = new Point3d(X1, Y1, Z1); break;
                case MText m: m.Location = new Point3d(X, Y, Z); m.Contents = contents.ToString(); break;
                case BlockReference r: r.Position = new Point3d(X, Y, Z); r.ScaleFactors = new Scale3d(Sx, Sy, Sz); r.Normal = normal; break;
            }
            if (xd >= 0) e.xdata = ReadXData(g.Skip(xd).ToList());
            return e;
        }

        static List<TypedValue> ReadXData(List<(int Code, string Value)> g)
        {
            var l = new List<TypedValue>();
            for (int i = 0; i < g.Count; i++)
            {
                var (c, raw) = g[i];
                var v = raw.Trim();
                if (c >= 1010 && c < 1020 && i + 2 < g.Count)
                {
                    l.Add(new TypedValue(c, new Point3d(double.Parse(v, Inv), double.Parse(g[i + 1].Value.Trim(), Inv), double.Parse(g[i + 2].Value.Trim(), Inv))));
                    i += 2;
                }
                else if (c >= 1040 && c <= 1042) l.Add(new TypedValue(c, double.Parse(v, Inv)));
                else if (c == 1070) l.Add(new TypedValue(c, short.Parse(v, Inv)));
                else if (c == 1071) l.Add(new TypedValue(c, int.Parse(v, Inv)));
                else if (c == 1004) l.Add(new TypedValue(c, Enumerable.Range(0, v.Length / 2).Select(k => Convert.ToByte(v.Substring(k * 2, 2), 16)).ToArray()));
                else if (c >= 1000) l.Add(new TypedValue(c, raw));
            }
            return l;
        }
    }
}
