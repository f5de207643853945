// Stand-in for AutoCAD's .NET API: the application, documents, dialogs and menus (Autodesk.AutoCAD.ApplicationServices).
using System;
using System.Collections.Generic;
using System.IO;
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
            { "BACKGROUNDPLOT", (short)2 },
        };

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        /// <summary>
        /// A fixed version is reported here, whereas AutoCAD reports its own release.
        /// </summary>
        public static Version Version => new Version(24, 0);
        public static string Publisher => "Autodesk";
        public static object Preferences { get; } = new AcadPreferences();
        public static object MenuGroups { get; } = new AcadMenuGroups();
        public static object MenuBar => AcadMenuBar.Instance;

        /// <summary>
        /// Only BACKGROUNDPLOT is known to this stub and any other name throws, whereas AutoCAD can
        /// read all of its system variables.
        /// </summary>
        public static object GetSystemVariable(string name) => vars.TryGetValue(name, out var v) ? v : throw new Runtime.Exception(ErrorStatus.InvalidInput);

        /// <summary>
        /// Any name is stored here, even one AutoCAD does not know; an int is narrowed to short
        /// only when the stored value is already a short.
        /// </summary>
        public static void SetSystemVariable(string name, object value) => vars[name] = value is int i && vars.TryGetValue(name, out var old) && old is short ? (short)i : value;

        /// <summary>
        /// Written to the console here, whereas AutoCAD shows a message box.
        /// </summary>
        public static void ShowAlertDialog(string message) => Console.Out.WriteLine(message);
        /// <summary>
        /// Shown with no owner window, whereas AutoCAD parents the dialog to its main window.
        /// </summary>
        public static DialogResult ShowModalDialog(Form formToShow) => formToShow.ShowDialog();
        public static void ShowModelessDialog(Form formToShow) => formToShow.Show();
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
        public static void ShowAlertDialog(string message) => CoreApp.ShowAlertDialog(message);
        public static DialogResult ShowModalDialog(Form formToShow) => CoreApp.ShowModalDialog(formToShow);
        public static void ShowModelessDialog(Form formToShow) => CoreApp.ShowModelessDialog(formToShow);
    }

    public sealed class DocumentCollection
    {
        int untitled;

        public Document MdiActiveDocument { get; private set; }

        /// <summary>Opens a DXF file (read with Database.DxfIn) as a new document and makes it active.</summary>
        public Document Open(string fileName)
        {
            var db = new Database(false, true);
            db.DxfIn(fileName, null);
            return MdiActiveDocument = new Document(db, Path.GetFullPath(fileName));
        }

        /// <summary>A new document holding the default drawing, made active; the template is not read.</summary>
        public Document Add(string templateFileName) =>
            MdiActiveDocument = new Document(new Database(true, false), Path.Combine(Environment.CurrentDirectory, "Drawing" + ++untitled + ".dwg"));
    }

    public sealed class DocumentLock : IDisposable
    {
        /// <summary>
        /// Disposing does nothing here, whereas AutoCAD's DocumentLock releases the document lock
        /// it took.
        /// </summary>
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
        public string PrinterConfigPath { get; } = PlotSettingsValidator.Folder;
        public string PrinterDescPath { get; } = PlotSettingsValidator.Folder;
        public string PrinterStyleSheetPath { get; } = PlotSettingsValidator.Folder;
    }

    // The menu objects mirror the ActiveX menu API (AcadMenuGroups, AcadPopupMenu ...), reached with dynamic.
    static class MenuIndex
    {
        internal static T Item<T>(List<T> list, int i) => i >= 0 && i < list.Count ? list[i] : throw new ArgumentException("No menu item " + i);
        internal static int Insert(int count, int index) => Math.Max(0, Math.Min(count, index));
    }

    public class AcadMenuGroups
    {
        readonly List<AcadMenuGroup> groups = new List<AcadMenuGroup> { new AcadMenuGroup() };
        public AcadMenuGroup Item(int index) => MenuIndex.Item(groups, index);
    }

    public class AcadMenuGroup
    {
        public AcadPopupMenus Menus { get; } = new AcadPopupMenus();
    }

    public class AcadPopupMenus
    {
        readonly List<AcadPopupMenu> menus = new List<AcadPopupMenu>();
        public int Count => menus.Count;
        public AcadPopupMenu Item(int index) => MenuIndex.Item(menus, index);
        public AcadPopupMenu Add(string menuName) { var m = new AcadPopupMenu(menuName); menus.Add(m); return m; }
    }

    public class AcadPopupMenuItem
    {
        internal AcadPopupMenuItem(string label, string macro) { Label = label; Macro = macro; }
        public string Label { get; }
        public string Macro { get; }
    }

    public class AcadPopupMenu
    {
        readonly List<AcadPopupMenuItem> items = new List<AcadPopupMenuItem>();
        internal AcadPopupMenu(string name) { Name = name; }
        public string Name { get; }
        public int Count => items.Count;
        public bool OnMenuBar => AcadMenuBar.Instance.menus.Contains(this);
        public AcadPopupMenuItem Item(int index) => MenuIndex.Item(items, index);
        public AcadPopupMenuItem AddMenuItem(int index, string label, string macro)
        {
            var item = new AcadPopupMenuItem(label, macro);
            items.Insert(MenuIndex.Insert(items.Count, index), item);
            return item;
        }
        public void InsertInMenuBar(int index)
        {
            var bar = AcadMenuBar.Instance.menus;
            if (!bar.Contains(this)) bar.Insert(MenuIndex.Insert(bar.Count, index), this);
        }
    }

    public class AcadMenuBar
    {
        internal static readonly AcadMenuBar Instance = new AcadMenuBar();
        internal readonly List<AcadPopupMenu> menus = new List<AcadPopupMenu>();
        public int Count => menus.Count;
        public AcadPopupMenu Item(int index) => MenuIndex.Item(menus, index);
    }
}
