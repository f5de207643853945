using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using TorveFen;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Timer = System.Windows.Forms.Timer;

public class CommandTests
{
    static string Output(Action run, string input = "")
    {
        TextWriter oldOut = Console.Out;
        var output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        try { run(); }
        finally { Console.SetOut(oldOut); }
        return output.ToString();
    }

    // Runs a command as the host does and returns the windows it opened. Once a window shows, the
    // command is called again when `again` is set, and every open window is then closed.
    static List<string> Windows(Action command, bool again = false)
    {
        var seen = new List<string>();
        var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            if (Application.OpenForms.Count == 0) return;
            timer.Stop();
            if (again) command();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                seen.Add(f.GetType().Name);
                f.Close();
            }
        };
        timer.Start();
        Console.SetIn(new StringReader(""));
        command();
        for (int i = 0; i < 300 && timer.Enabled; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        timer.Stop();
        return seen;
    }

    [Fact]
    public void DBreadxDATARegistersItsAppOnceAndTagsThePickedText()
    {
        Database db = AcApp.DocumentManager.Add(null).Database;
        var text = new DBText { Position = Point3d.Origin, TextString = "旧", Height = 5 };
        ObjectId id = Drawing.Append(db, text);
        var cmd = new CADCommand();

        string first = Output(cmd.DBreadxDATA_Test, id.Handle + "\n");
        string second = Output(cmd.DBreadxDATA_Test, id.Handle + "\n");

        Assert.Contains("appName注册成功++", first);
        Assert.Contains("appName已存在，不需重新注册++", second);
        Assert.StartsWith("设置xDATA成功。", text.TextString);
        TypedValue[] data = text.GetXDataForApplication("torrero-app").AsArray();
        Assert.Equal(new[] { 1001, 1000, 1000 }, data.Select(v => (int)v.TypeCode));
        Assert.StartsWith("torrero-app;a1+0.125;shujuhang;2+", (string)data[1].Value);
    }

    [Fact]
    public void ACTESTReportsVersionDevicesMediaAndLayouts()
    {
        AcApp.DocumentManager.Add(null);
        string output = Output(new CADCommand().torrero_ACTest);

        Assert.Contains("获取CAD版本号: 24.0", output);
        Assert.Contains("Devlist.Count is :2", output);
        Assert.Contains("TORRERO-PDF.pc3 可用的 Medialist.Count is :10", output);
        Assert.Contains("strc 的第0个元素是Model", output);
        Assert.Contains("strc 的第1个元素是Layout1", output);
    }

    [Fact]
    public void GetEntityTypeWritesThePropertyFileOfAPickedPolyline()
    {
        Database db = AcApp.DocumentManager.Add(null).Database;
        var pl = new Polyline();
        pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
        pl.AddVertexAt(1, new Point2d(10, 5), 0, 0, 0);
        ObjectId id = Drawing.Append(db, pl);
        string old = Environment.CurrentDirectory;
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(dir, "C:", "temp"));
        Environment.CurrentDirectory = dir;
        try
        {
            Output(new CADCommand().GetEntityType, id.Handle + "\n");
            string[] lines = File.ReadAllLines(Path.Combine(dir, "C:", "temp", "对象属性.txt"));
            Assert.Equal("对象类型是:" + pl, lines[0]);
        }
        finally
        {
            Environment.CurrentDirectory = old;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void AddMenuAfterLoadingLeavesOneTorreroMenu()
    {
        Drawing.LoadPlugin();
        Output(new CADCommand().TORRERO_AddMenu);
        Assert.Equal(1, Drawing.TorreroMenus());
    }

    [Fact]
    public void AutoInsertPrintBoxQueuesTheZoomsAndItsSearch()
    {
        Document doc = AcApp.DocumentManager.Add(null);
        var cmd = new CADCommand();
        Output(cmd.torrero_AutoInsertPrintBox);
        Assert.Equal("ZOOM\nA\nZOOM\nE\ntorrero_AutoInsertPrintBox_form\n", doc.TakeQueuedInput());
        Assert.Equal(new[] { "ProgressBar_Form" }, Windows(cmd.torrero_AutoInsertPrintBox_form));
    }

    [Fact]
    public void GatedCommandsStopAtTheExpiryDialog()
    {
        AcApp.DocumentManager.Add(null);
        var cmd = new CADCommand();
        foreach (Action command in new Action[] { cmd.torrero_PrintAll, cmd.torrero_SelectPrint, cmd.torrero_InsertFrame_form, cmd.torrero_EditFrame_form })
            Assert.Equal(new[] { "VersionExpired_Form" }, Windows(command));
    }

    [Fact]
    public void FormCommandsOpenTheirFormOnce()
    {
        AcApp.DocumentManager.Add(null);
        var cmd = new CADCommand();
        Assert.Equal(new[] { "SetTitleAreaForm" }, Windows(cmd.torrero_SetTitleArea_form, true));
        Assert.Equal(new[] { "acCharuForm" }, Windows(cmd.torrero_InsertPrintBox_form, true));
        Assert.Equal(new[] { "Form_CreateFrame" }, Windows(cmd.torrero_CreateCustomFrame_form, true));
        Assert.Equal(new[] { "ImportCustomFrame_Form" }, Windows(cmd.torrero_ImportCustomFrame_form, true));
        Assert.Equal(new[] { "ExportCustomFrame_Form" }, Windows(cmd.torrero_ExportCustomFrame_form, true));
    }
}
