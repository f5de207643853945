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
    public enum PromptStatus { OK = 5100, Cancel = -5002, Error = -5001 }

    public class PromptEntityOptions
    {
        readonly List<(Type Type, bool Exact)> allowed = new List<(Type, bool)>();
        string reject = "";
        public PromptEntityOptions(string message) { Message = message; }
        internal string Message { get; }
        public void SetRejectMessage(string message) => reject = message;
        public void AddAllowedClass(Type type, bool exactMatch) => allowed.Add((type, exactMatch));
        internal string RejectMessage => reject;
        internal bool Allows(Type t) => allowed.Count == 0 || allowed.Any(a => a.Exact ? a.Type == t : a.Type.IsAssignableFrom(t));
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status) { Status = status; }
        public PromptStatus Status { get; }
    }

    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus s, ObjectId id) : base(s) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus s, Point3d p) : base(s) { Value = p; }
        public Point3d Value { get; }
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
        readonly Document doc;
        internal Editor(Document document) { doc = document; }
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public void WriteMessage(string message) => Console.Out.Write(message);
        public void WriteMessage(string message, params object[] parameter) => Console.Out.Write(string.Format(message, parameter));

        public ViewTableRecord GetCurrentView() => new ViewTableRecord { CenterPoint = view.CenterPoint, Height = view.Height, Width = view.Width };
        public void SetCurrentView(ViewTableRecord value) => view = new ViewTableRecord { CenterPoint = value.CenterPoint, Height = value.Height, Width = value.Width };
        /// <summary>
        /// Does nothing in this stub, while AutoCAD's Regen regenerates the drawing display.
        /// </summary>
        public void Regen() { }

        /// <summary>Prints the message and reads one line; null means cancelled.</summary>
        static string Ask(string message)
        {
            Console.Out.Write(message);
            Console.Out.Flush();
            var s = Console.In.ReadLine()?.Trim();
            return string.IsNullOrEmpty(s) || s == "*Cancel*" ? null : s;
        }

        Database Db => doc.Database;

        Entity FindEntity(string hex)
        {
            if (!long.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var h)) return null;
            var e = Db.Find(h) as Entity;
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
                if (s == null) return new PromptEntityResult(PromptStatus.Cancel, ObjectId.Null);
                var e = FindEntity(s);
                if (e == null) { Console.Out.Write("\n未选择对象。"); continue; }
                if (!options.Allows(e.GetType())) { Console.Out.Write(options.RejectMessage); continue; }
                return new PromptEntityResult(PromptStatus.OK, e.ObjectId);
            }
        }

        public PromptSelectionResult GetSelection(SelectionFilter filter)
        {
            var s = Ask("\n选择对象: ");
            if (s == null) return new PromptSelectionResult(null);
            var ids = s.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(FindEntity)
                .Where(e => e != null && (filter == null || filter.Accepts(e))).Select(e => e.ObjectId).Distinct();
            return new PromptSelectionResult(SelectionSet.FromObjectIds(ids.ToArray()));
        }

        public PromptPointResult GetPoint(string message) => AskPoint(message);
        /// <summary>
        /// The basePoint argument is ignored here, so this behaves like GetPoint; in AutoCAD the
        /// base point anchors the rectangle drawn while the corner is picked.
        /// </summary>
        public PromptPointResult GetCorner(string message, Point3d basePoint) => AskPoint(message);

        PromptPointResult AskPoint(string message)
        {
            while (true)
            {
                var s = Ask(message);
                if (s == null) return new PromptPointResult(PromptStatus.Cancel, default);
                if (TryPoint(s, out var p)) return new PromptPointResult(PromptStatus.OK, p);
                Console.Out.Write("\n点无效。");
            }
        }

        IEnumerable<Entity> Space(SelectionFilter filter) =>
            (Db.CurrentSpaceId.Obj as BlockTableRecord)?.Live.Where(e => filter == null || filter.Accepts(e)) ?? Enumerable.Empty<Entity>();

        static bool TryExtents(Entity e, out Extents3d x)
        {
            try { x = e.GeometricExtents; return true; } catch (System.Exception) { x = default; return false; }
        }

        /// <summary>
        /// The window is tested against the extents of every entity in the current space, whereas
        /// AutoCAD's crossing selection only finds objects that are visible in the current view.
        /// </summary>
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter)
        {
            double x0 = Math.Min(pt1.X, pt2.X), x1 = Math.Max(pt1.X, pt2.X), y0 = Math.Min(pt1.Y, pt2.Y), y1 = Math.Max(pt1.Y, pt2.Y);
            var ids = Space(filter).Where(e => TryExtents(e, out var x)
                && x.MaxPoint.X >= x0 && x.MinPoint.X <= x1 && x.MaxPoint.Y >= y0 && x.MinPoint.Y <= y1).Select(e => e.ObjectId);
            return new PromptSelectionResult(SelectionSet.FromObjectIds(ids.ToArray()));
        }

        public PromptSelectionResult SelectAll(SelectionFilter filter) => new PromptSelectionResult(SelectionSet.FromObjectIds(Space(filter).Select(e => e.ObjectId).ToArray()));
    }
}
