// Stand-in for AutoCAD's .NET API: the application, documents, dialogs and menus (Autodesk.AutoCAD.ApplicationServices).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        static readonly Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "BACKGROUNDPLOT", (short)2 }, { "FILEDIA", (short)1 }, { "CMDECHO", (short)1 }, { "OSMODE", (short)0 }, { "TILEMODE", (short)1 },
        };

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static Version Version => new Version(24, 0);
        public static string Publisher => "Autodesk";
        public static object Preferences { get; } = new AcadPreferences();
        public static object MenuGroups { get; } = new AcadMenuGroups();
        public static object MenuBar => AcadMenuBar.Instance;

        public static object GetSystemVariable(string name)
        {
            var doc = DocumentManager.MdiActiveDocument;
            if (string.Equals(name, "DWGNAME", StringComparison.OrdinalIgnoreCase)) return Path.GetFileName(doc?.Name ?? "");
            if (string.Equals(name, "DWGPREFIX", StringComparison.OrdinalIgnoreCase))
                return (Path.GetDirectoryName(doc?.Name ?? "") ?? "") + Path.DirectorySeparatorChar;
            return vars.TryGetValue(name, out var v) ? v : throw new Runtime.Exception(ErrorStatus.InvalidInput);
        }

        public static void SetSystemVariable(string name, object value) => vars[name] = value is int i && vars.TryGetValue(name, out var old) && old is short ? (short)i : value;

        public static void ShowAlertDialog(string message) => Console.Out.WriteLine(message);
        public static DialogResult ShowModalDialog(Form formToShow) => formToShow.ShowDialog();
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => formToShow.ShowDialog(owner);
        public static void ShowModelessDialog(Form formToShow) => formToShow.Show();
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => formToShow.Show(owner);
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

    public static class Application
    {
        public static DocumentCollection DocumentManager => CoreApp.DocumentManager;
        public static Version Version => CoreApp.Version;
        public static string Publisher => CoreApp.Publisher;
        public static object Preferences => CoreApp.Preferences;
        public static object MenuGroups => CoreApp.MenuGroups;
        public static object MenuBar => CoreApp.MenuBar;
        public static object GetSystemVariable(string name) => CoreApp.GetSystemVariable(name);
        public static void SetSystemVariable(string name, object value) => CoreApp.SetSystemVariable(name, value);
        public static void ShowAlertDialog(string message) => CoreApp.ShowAlertDialog(message);
        public static DialogResult ShowModalDialog(Form formToShow) => CoreApp.ShowModalDialog(formToShow);
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => CoreApp.ShowModalDialog(owner, formToShow, persistSizeAndPosition);
        public static void ShowModelessDialog(Form formToShow) => CoreApp.ShowModelessDialog(formToShow);
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => CoreApp.ShowModelessDialog(owner, formToShow, persistSizeAndPosition);
    }

    public sealed class DocumentCollection : IEnumerable
    {
        readonly List<Document> docs = new List<Document>();
        Document active;
        int untitled;

        public Document MdiActiveDocument
        {
            get => active;
            set { if (value != null && !docs.Contains(value)) docs.Add(value); active = value; }
        }

        public int Count => docs.Count;
        public IEnumerator GetEnumerator() => docs.ToList().GetEnumerator();
        public Document GetDocument(Database db) => docs.FirstOrDefault(d => d.Database == db);

        /// <summary>Opens a DXF file (read with Database.DxfIn) as a new document and makes it active.</summary>
        public Document Open(string fileName) => Open(fileName, false);

        public Document Open(string fileName, bool forReadOnly)
        {
            var db = new Database(false, true);
            db.DxfIn(fileName, null);
            db.Filename = Path.GetFullPath(fileName);
            return MdiActiveDocument = new Document(db, db.Filename);
        }

        /// <summary>A new document holding the default drawing, made active; the template is not read.</summary>
        public Document Add(string templateFileName) =>
            MdiActiveDocument = new Document(new Database(true, false), Path.Combine(Environment.CurrentDirectory, "Drawing" + ++untitled + ".dwg"));

        internal void Remove(Document d)
        {
            docs.Remove(d);
            if (active == d) active = docs.LastOrDefault();
        }
    }

    public sealed class DocumentLock : IDisposable
    {
        public void Dispose() { }
    }

    public sealed class Document
    {
        readonly StringBuilder queue = new StringBuilder();

        internal Document(Database db, string name)
        {
            Database = db;
            Name = name;
            Editor = new Editor(this);
        }

        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public DocumentLock LockDocument() => new DocumentLock();
        public void CloseAndDiscard() => Core.Application.DocumentManager.Remove(this);

        /// <summary>Queues the text; the host runs it after the current command (see TakeQueuedInput).</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => queue.Append(command);

        /// <summary>Stand-in hook: returns the text queued by SendStringToExecute and clears the queue.</summary>
        public string TakeQueuedInput()
        {
            var s = queue.ToString();
            queue.Clear();
            return s;
        }
    }

    /// <summary>Shape of the ActiveX preferences object: only Files with the plotter paths.</summary>
    public class AcadPreferences
    {
        public AcadPreferencesFiles Files { get; } = new AcadPreferencesFiles();
    }

    public class AcadPreferencesFiles
    {
        public string PrinterConfigPath { get; set; } = PlotSettingsValidator.Folder;
        public string PrinterDescPath { get; set; } = PlotSettingsValidator.Folder;
        public string PrinterStyleSheetPath { get; set; } = PlotSettingsValidator.Folder;
    }

    // The menu objects mirror the ActiveX menu API (AcadMenuGroups, AcadPopupMenu ...), reached with dynamic.
    static class MenuIndex
    {
        internal static int Find<T>(List<T> list, object index, Func<T, string> name)
        {
            if (index is string s)
                return list.FindIndex(x => string.Equals(name(x), s, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(name(x).Replace("&", ""), s, StringComparison.OrdinalIgnoreCase));
            return Convert.ToInt32(index);
        }

        internal static T Item<T>(List<T> list, object index, Func<T, string> name)
        {
            int i = Find(list, index, name);
            return i >= 0 && i < list.Count ? list[i] : throw new ArgumentException("No menu item " + index);
        }

        internal static int Insert(int count, object index) => index is string ? count : Math.Max(0, Math.Min(count, Convert.ToInt32(index)));
    }

    public class AcadMenuGroups : IEnumerable
    {
        readonly List<AcadMenuGroup> groups = new List<AcadMenuGroup> { new AcadMenuGroup("ACAD") };
        public int Count => groups.Count;
        public AcadMenuGroup Item(object index) => MenuIndex.Item(groups, index, g => g.Name);
        public IEnumerator GetEnumerator() => groups.GetEnumerator();
    }

    public class AcadMenuGroup
    {
        internal AcadMenuGroup(string name) { Name = name; }
        public string Name { get; }
        public AcadPopupMenus Menus { get; } = new AcadPopupMenus();
    }

    public class AcadPopupMenus : IEnumerable
    {
        readonly List<AcadPopupMenu> menus = new List<AcadPopupMenu>();
        public int Count => menus.Count;
        public AcadPopupMenu Item(object index) => MenuIndex.Item(menus, index, m => m.Name);
        public AcadPopupMenu Add(string menuName) { var m = new AcadPopupMenu(menuName); menus.Add(m); return m; }
        public void InsertMenuInMenuBar(string menuName, object index) => Item(menuName).InsertInMenuBar(index);
        public void RemoveMenuFromMenuBar(object index) => AcadMenuBar.Instance.Item(index).RemoveFromMenuBar();
        public IEnumerator GetEnumerator() => menus.GetEnumerator();
    }

    public enum AcMenuItemType { acMenuItem = 0, acMenuSeparator = 1, acMenuSubMenu = 2 }

    public class AcadPopupMenuItem
    {
        internal AcadPopupMenuItem(AcMenuItemType type, string label, string macro, AcadPopupMenu sub) { Type = type; Label = label; Macro = macro; SubMenu = sub; }
        public AcMenuItemType Type { get; }
        public string Label { get; set; }
        public string Macro { get; set; }
        public string Caption => (Label ?? "").Replace("&", "");
        public AcadPopupMenu SubMenu { get; }
    }

    public class AcadPopupMenu : IEnumerable
    {
        readonly List<AcadPopupMenuItem> items = new List<AcadPopupMenuItem>();
        internal AcadPopupMenu(string name) { Name = name; }
        public string Name { get; set; }
        public string NameNoMnemonic => Name.Replace("&", "");
        public int Count => items.Count;
        public bool OnMenuBar => AcadMenuBar.Instance.menus.Contains(this);
        public AcadPopupMenuItem Item(object index) => MenuIndex.Item(items, index, i => i.Label ?? "");
        AcadPopupMenuItem Insert(object index, AcadPopupMenuItem item) { items.Insert(MenuIndex.Insert(items.Count, index), item); return item; }
        public AcadPopupMenuItem AddMenuItem(object index, string label, string macro) => Insert(index, new AcadPopupMenuItem(AcMenuItemType.acMenuItem, label, macro, null));
        public AcadPopupMenuItem AddSeparator(object index) => Insert(index, new AcadPopupMenuItem(AcMenuItemType.acMenuSeparator, "", "", null));
        public AcadPopupMenu AddSubMenu(object index, string label)
        {
            var m = new AcadPopupMenu(label);
            Insert(index, new AcadPopupMenuItem(AcMenuItemType.acMenuSubMenu, label, "", m));
            return m;
        }
        public void InsertInMenuBar(object index)
        {
            var bar = AcadMenuBar.Instance.menus;
            if (!bar.Contains(this)) bar.Insert(MenuIndex.Insert(bar.Count, index), this);
        }
        public void RemoveFromMenuBar() => AcadMenuBar.Instance.menus.Remove(this);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class AcadMenuBar : IEnumerable
    {
        internal static readonly AcadMenuBar Instance = new AcadMenuBar();
        internal readonly List<AcadPopupMenu> menus = new List<AcadPopupMenu>();
        public int Count => menus.Count;
        public AcadPopupMenu Item(object index) => MenuIndex.Item(menus, index, m => m.Name);
        public IEnumerator GetEnumerator() => menus.ToList().GetEnumerator();
    }
}
