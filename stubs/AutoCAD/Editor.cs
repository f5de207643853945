// Stand-in for AutoCAD's .NET API: the editor, prompts and selection (Autodesk.AutoCAD.EditorInput).
// Prompts print their message to Console.Out and read one answer line from Console.In; an empty line,
// "*Cancel*" or the end of input cancels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None = 5000, Modeless = 5027, Other = 5028, OK = 5100, Keyword = -5005, Cancel = -5002, Error = -5001 }

    public class KeywordCollection : IEnumerable<string>
    {
        readonly List<string> list = new List<string>();
        public void Add(string globalName) => list.Add(globalName);
        public void Add(string globalName, string localName) => list.Add(globalName);
        public void Add(string globalName, string localName, string displayName) => list.Add(globalName);
        public void Clear() => list.Clear();
        public int Count => list.Count;
        public string Default { get; set; }
        internal string Match(string s) => list.FirstOrDefault(k => string.Equals(k, s, StringComparison.OrdinalIgnoreCase))
            ?? list.FirstOrDefault(k => s.Length > 0 && k.StartsWith(s, StringComparison.OrdinalIgnoreCase));
        public IEnumerator<string> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; } = true;
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            foreach (var k in globalKeywords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) Keywords.Add(k);
        }
    }

    public abstract class PromptEditorOptions : PromptOptions
    {
        protected PromptEditorOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
    }

    public class PromptCornerOptions : PromptEditorOptions
    {
        public PromptCornerOptions(string message, Point3d basePoint) : base(message) { BasePoint = basePoint; }
        protected PromptCornerOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseDashedLine { get; set; }
    }

    public class PromptPointOptions : PromptCornerOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public bool UseBasePoint { get; set; }
    }

    public class PromptStringOptions : PromptEditorOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; } = true;
        public string DefaultValue { get; set; } = "";
        public bool UseDefaultValue { get; set; }
    }

    public abstract class PromptNumericalOptions : PromptEditorOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        public bool AllowNegative { get; set; } = true;
        public bool AllowZero { get; set; } = true;
        public bool UseDefaultValue { get; set; }
    }

    public class PromptDoubleOptions : PromptNumericalOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public double DefaultValue { get; set; }
    }

    public class PromptIntegerOptions : PromptNumericalOptions
    {
        public PromptIntegerOptions(string message) : base(message) { }
        public int DefaultValue { get; set; }
        public int LowerLimit { get; set; } = int.MinValue;
        public int UpperLimit { get; set; } = int.MaxValue;
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
    }

    public class PromptEntityOptions : PromptEditorOptions
    {
        readonly List<(Type Type, bool Exact)> allowed = new List<(Type, bool)>();
        string reject = "";
        public PromptEntityOptions(string message) : base(message) { }
        public void SetRejectMessage(string message) => reject = message;
        public void AddAllowedClass(Type type, bool exactMatch) => allowed.Add((type, exactMatch));
        public void RemoveAllowedClass(Type type) => allowed.RemoveAll(a => a.Type == type);
        public bool AllowObjectOnLockedLayer { get; set; }
        internal string RejectMessage => reject;
        internal bool Allows(Type t) => allowed.Count == 0 || allowed.Any(a => a.Exact ? a.Type == t : a.Type.IsAssignableFrom(t));
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
        public string MessageForRemoval { get; set; }
        public bool SingleOnly { get; set; }
        public bool AllowDuplicates { get; set; }
        public bool RejectObjectsOnLockedLayers { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string s = "") { Status = status; StringResult = s; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
        public override string ToString() => "(" + Status + "," + StringResult + ")";
    }

    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus s, ObjectId id, Point3d p, string k = "") : base(s, k) { ObjectId = id; PickedPoint = p; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus s, Point3d p, string k = "") : base(s, k) { Value = p; }
        public Point3d Value { get; }
    }

    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus s, double v, string k = "") : base(s, k) { Value = v; }
        public double Value { get; }
    }

    public class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus s, int v, string k = "") : base(s, k) { Value = v; }
        public int Value { get; }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(SelectionSet set) { Value = set; Status = set == null ? PromptStatus.Cancel : set.Count == 0 ? PromptStatus.Error : PromptStatus.OK; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class SelectedObject
    {
        public SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class SelectionSet : IEnumerable
    {
        readonly ObjectId[] ids;
        SelectionSet(ObjectId[] list) { ids = list; }
        public static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet((ObjectId[])ids.Clone());
        public int Count => ids.Length;
        public SelectedObject this[int index] => new SelectedObject(ids[index]);
        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
        public IEnumerator GetEnumerator() => ids.Select(i => new SelectedObject(i)).GetEnumerator();
    }

    public sealed class SelectionFilter
    {
        readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] value) { values = (TypedValue[])value.Clone(); }
        public TypedValue[] GetFilter() => (TypedValue[])values.Clone();

        /// <summary>Groups 0 (entity type), 2 (block name) and 8 (layer) are tested, each a comma list with * and ? wildcards.</summary>
        internal bool Accepts(Entity e)
        {
            foreach (var tv in values)
            {
                string v = tv.TypeCode == 0 ? RXClass.Of(e.GetType()).DxfName : tv.TypeCode == 2 ? (e as BlockReference)?.Name : tv.TypeCode == 8 ? e.Layer : null;
                if ((tv.TypeCode == 0 || tv.TypeCode == 2 || tv.TypeCode == 8) && !Match(v, tv.Value as string)) return false;
            }
            return true;
        }

        static bool Match(string v, string pattern) => v != null && (pattern ?? "").Split(',').Any(p =>
            Regex.IsMatch(v, "^" + Regex.Escape(p.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
    }

    public sealed class Editor
    {
        ViewTableRecord view = new ViewTableRecord { CenterPoint = new Point2d(210, 148.5) };
        internal Editor(Document doc) { Document = doc; }
        public Document Document { get; }
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public void WriteMessage(string message) => Console.Out.Write(message);
        public void WriteMessage(string message, params object[] parameter) => Console.Out.Write(string.Format(message, parameter));

        public ViewTableRecord GetCurrentView() => new ViewTableRecord { CenterPoint = view.CenterPoint, Height = view.Height, Width = view.Width };
        public void SetCurrentView(ViewTableRecord value) => view = new ViewTableRecord { CenterPoint = value.CenterPoint, Height = value.Height, Width = value.Width };
        public void Regen() { }
        public void UpdateScreen() { }

        /// <summary>Prints the message and reads one line; null means cancelled.</summary>
        static bool empty;

        static string Ask(string message)
        {
            Console.Out.Write(message);
            Console.Out.Flush();
            var s = Console.In.ReadLine()?.Trim();
            empty = s == "";
            return string.IsNullOrEmpty(s) || s == "*Cancel*" ? null : s;
        }

        Database Db => Document.Database;

        Entity FindEntity(string hex)
        {
            if (!long.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var h) || !Db.TryGetObjectId(new Handle(h), out var id)) return null;
            var e = id.Obj as Entity;
            return e == null || e.IsErased ? null : e;
        }

        static bool TryPoint(string s, out Point3d p)
        {
            p = default;
            var parts = s.Split(',');
            var v = new double[3];
            if (parts.Length < 2 || parts.Length > 3) return false;
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            p = new Point3d(v);
            return true;
        }

        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            while (true)
            {
                var s = Ask(options.Message);
                if (s == null) return new PromptEntityResult(PromptStatus.Cancel, ObjectId.Null, default);
                var k = options.Keywords.Match(s);
                if (k != null) return new PromptEntityResult(PromptStatus.Keyword, ObjectId.Null, default, k);
                var e = FindEntity(s);
                if (e == null) { Console.Out.Write("\n未选择对象。"); continue; }
                if (!options.Allows(e.GetType())) { Console.Out.Write(options.RejectMessage); continue; }
                Point3d p;
                try { var x = e.GeometricExtents; p = x.MinPoint + (x.MaxPoint - x.MinPoint) / 2; } catch (System.Exception) { p = Point3d.Origin; }
                return new PromptEntityResult(PromptStatus.OK, e.ObjectId, p);
            }
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions options) => GetSelection(options, null);

        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            var s = Ask(options.MessageForAdding ?? "\n选择对象: ");
            if (s == null) return new PromptSelectionResult(null);
            var ids = s.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(FindEntity)
                .Where(e => e != null && (filter == null || filter.Accepts(e))).Select(e => e.ObjectId).Distinct();
            if (options.SingleOnly) ids = ids.Take(1);
            return new PromptSelectionResult(SelectionSet.FromObjectIds(ids.ToArray()));
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));
        public PromptPointResult GetPoint(PromptPointOptions options) => AskPoint(options);
        public PromptPointResult GetCorner(string message, Point3d basePoint) => AskPoint(new PromptCornerOptions(message, basePoint));
        public PromptPointResult GetCorner(PromptCornerOptions options) => AskPoint(options);

        PromptPointResult AskPoint(PromptCornerOptions options)
        {
            while (true)
            {
                var s = Ask(options.Message);
                if (s == null) return new PromptPointResult(PromptStatus.Cancel, default);
                if (TryPoint(s, out var p)) return new PromptPointResult(PromptStatus.OK, p);
                var k = options.Keywords.Match(s);
                if (k != null) return new PromptPointResult(PromptStatus.Keyword, default, k);
                Console.Out.Write("\n点无效。");
            }
        }

        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));

        public PromptResult GetString(PromptStringOptions options)
        {
            Console.Out.Write(options.Message);
            var s = Console.In.ReadLine();
            if (s != null && s.Length == 0 && options.UseDefaultValue) return new PromptResult(PromptStatus.OK, options.DefaultValue);
            if (s == null || s.Trim().Length == 0 || s.Trim() == "*Cancel*") return new PromptResult(PromptStatus.Cancel);
            return new PromptResult(PromptStatus.OK, options.AllowSpaces ? s : s.Trim().Split(' ')[0]);
        }

        public PromptDoubleResult GetDouble(string message) => GetDouble(new PromptDoubleOptions(message));

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            while (true)
            {
                var s = Ask(options.Message);
                if (s == null) return new PromptDoubleResult(options.UseDefaultValue && empty ? PromptStatus.OK : PromptStatus.Cancel, options.DefaultValue);
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) return new PromptDoubleResult(PromptStatus.OK, v);
                var k = options.Keywords.Match(s);
                if (k != null) return new PromptDoubleResult(PromptStatus.Keyword, 0, k);
                Console.Out.Write("\n需要数值。");
            }
        }

        public PromptIntegerResult GetInteger(string message) => GetInteger(new PromptIntegerOptions(message));

        public PromptIntegerResult GetInteger(PromptIntegerOptions options)
        {
            while (true)
            {
                var s = Ask(options.Message);
                if (s == null) return new PromptIntegerResult(options.UseDefaultValue && empty ? PromptStatus.OK : PromptStatus.Cancel, options.DefaultValue);
                if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v)) return new PromptIntegerResult(PromptStatus.OK, v);
                var k = options.Keywords.Match(s);
                if (k != null) return new PromptIntegerResult(PromptStatus.Keyword, 0, k);
                Console.Out.Write("\n需要整数值。");
            }
        }

        public PromptResult GetKeywords(string message, params string[] globalKeywords)
        {
            var o = new PromptKeywordOptions(message);
            foreach (var k in globalKeywords) o.Keywords.Add(k);
            return GetKeywords(o);
        }

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            while (true)
            {
                var s = Ask(options.Message);
                if (s == null) return new PromptResult(PromptStatus.Cancel);
                var k = options.Keywords.Match(s);
                if (k != null) return new PromptResult(PromptStatus.OK, k);
                Console.Out.Write("\n无效选项关键字。");
            }
        }

        IEnumerable<Entity> Space(SelectionFilter filter) =>
            (Db.CurrentSpaceId.Obj as BlockTableRecord)?.Live.Where(e => filter == null || filter.Accepts(e)) ?? Enumerable.Empty<Entity>();

        static bool TryExtents(Entity e, out Extents3d x)
        {
            try { x = e.GeometricExtents; return true; } catch (System.Exception) { x = default; return false; }
        }

        PromptSelectionResult Window(Point3d a, Point3d b, SelectionFilter filter, bool crossing)
        {
            double x0 = Math.Min(a.X, b.X), x1 = Math.Max(a.X, b.X), y0 = Math.Min(a.Y, b.Y), y1 = Math.Max(a.Y, b.Y);
            var ids = Space(filter).Where(e => TryExtents(e, out var x) && (crossing
                ? x.MaxPoint.X >= x0 && x.MinPoint.X <= x1 && x.MaxPoint.Y >= y0 && x.MinPoint.Y <= y1
                : x.MinPoint.X >= x0 && x.MaxPoint.X <= x1 && x.MinPoint.Y >= y0 && x.MaxPoint.Y <= y1)).Select(e => e.ObjectId);
            return new PromptSelectionResult(SelectionSet.FromObjectIds(ids.ToArray()));
        }

        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2) => Window(pt1, pt2, null, true);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Window(pt1, pt2, filter, true);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter, bool forceSubEntitySelection) => Window(pt1, pt2, filter, true);
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2) => Window(pt1, pt2, null, false);
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Window(pt1, pt2, filter, false);
        public PromptSelectionResult SelectAll() => SelectAll(null);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => new PromptSelectionResult(SelectionSet.FromObjectIds(Space(filter).Select(e => e.ObjectId).ToArray()));
    }
}
