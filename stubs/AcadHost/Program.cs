// Stand-in for AutoCAD itself: opens a DXF drawing, loads the plug-in as NETLOAD does and runs its
// commands typed at the Command: prompt on standard input, pumping window messages while it waits.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using WinApp = System.Windows.Forms.Application;

namespace AcadHost
{
    // Standard input as AutoCAD's command line: text queued by SendStringToExecute comes first, and
    // while no line is there the window messages keep being pumped.
    class CommandLine : TextReader
    {
        readonly BlockingCollection<string> typed = new BlockingCollection<string>();
        readonly Queue<string> queued = new Queue<string>();

        public CommandLine(TextReader input)
        {
            var reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) typed.Add(line);
                typed.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
        }

        void TakeQueued()
        {
            Document doc = AcApp.DocumentManager.MdiActiveDocument;
            string text = doc == null ? "" : doc.TakeQueuedInput();
            foreach (string line in text.Split('\n').Where(l => l.Length > 0)) queued.Enqueue(line);
        }

        public override string ReadLine()
        {
            while (true)
            {
                TakeQueued();
                if (queued.Count > 0) return queued.Dequeue();
                if (typed.TryTake(out string line, 10)) return line;
                if (typed.IsCompleted) return null;
                WinApp.DoEvents();
            }
        }
    }

    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: AcadHost.exe plugin.dll [drawing.dxf]");
                return 1;
            }
            Console.SetIn(new CommandLine(Console.In));
            if (args.Length > 1) AcApp.DocumentManager.Open(Path.GetFullPath(args[1]));
            else AcApp.DocumentManager.Add(null);

            Assembly plugin = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            var commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (Type t in plugin.GetTypes())
            {
                if (typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                    ((IExtensionApplication)Activator.CreateInstance(t, true)).Initialize();
                foreach (MethodInfo m in t.GetMethods())
                    foreach (CommandMethodAttribute a in m.GetCustomAttributes(typeof(CommandMethodAttribute), false))
                        commands[a.GlobalName] = m;
            }
            ComponentManager.RaiseItemInitialized();
            PrintMenu();

            var instances = new Dictionary<Tuple<Document, Type>, object>();
            while (true)
            {
                Console.Write("\nCommand: ");
                string line = Console.In.ReadLine();
                if (line == null) return 0;
                string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                string name = words[0];
                Document doc = AcApp.DocumentManager.MdiActiveDocument;
                try
                {
                    if (name.Equals("QUIT", StringComparison.OrdinalIgnoreCase)) return 0;
                    if (name.Equals("ZOOM", StringComparison.OrdinalIgnoreCase))
                    {
                        // ZOOM here only consumes its option line when none was typed and changes
                        // no view, unlike AutoCAD's ZOOM.
                        if (words.Length < 2) Console.In.ReadLine();
                    }
                    else if (name.Equals("SAVEAS", StringComparison.OrdinalIgnoreCase))
                    {
                        string file = words.Length > 1 ? words[1] : Console.In.ReadLine();
                        if (!string.IsNullOrWhiteSpace(file))
                        {
                            // SAVEAS here always writes DXF whatever the file's extension, whereas
                            // AutoCAD's SAVEAS writes DWG by default.
                            doc.Database.DxfOut(Path.GetFullPath(file.Trim()), 16, DwgVersion.Current);
                            Console.Write("\nSaved " + Path.GetFullPath(file.Trim()));
                        }
                    }
                    else if (commands.TryGetValue(name, out MethodInfo method))
                    {
                        object target = null;
                        if (!method.IsStatic)
                        {
                            var key = Tuple.Create(doc, method.DeclaringType);
                            if (!instances.TryGetValue(key, out target))
                                instances[key] = target = Activator.CreateInstance(method.DeclaringType);
                        }
                        method.Invoke(target, null);
                    }
                    else
                    {
                        Console.Write("\nUnknown command \"" + name.ToUpperInvariant() + "\".  Press F1 for help.");
                    }
                }
                catch (TargetInvocationException e)
                {
                    Console.Write("\n" + e.InnerException);
                }
            }
        }

        static void PrintMenu()
        {
            dynamic bar = AcApp.MenuBar;
            for (int i = 0; i < bar.Count; i++)
            {
                dynamic menu = bar.Item(i);
                Console.WriteLine("Menu " + menu.Name);
                for (int j = 0; j < menu.Count; j++)
                    Console.WriteLine("  " + menu.Item(j).Label + "\t" + ((string)menu.Item(j).Macro).Trim('\u0003', ' '));
            }
        }
    }
}
