using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using ClassLibrary1;
using iTextSharp.text.pdf;
using MergePlot;
using TorveFen;
using TorveFen.PlotTools;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

public class PrintTests
{
    const double A3W = 420 / 25.4 * 72, A3H = 297 / 25.4 * 72, A4W = 297 / 25.4 * 72, A4H = 210 / 25.4 * 72;
    readonly string dir = Path.Combine(Path.GetTempPath(), "PrintTests_out");
    int messages;

    // Three print boxes at scale 100 with number and title texts in their title areas; the first has the highest number
    static PromptSelectionResult MakeDrawing()
    {
        var db = Application.DocumentManager.Add(null).Database;
        var frames = acSubFunction.acGetFrameList();
        var layer = LayerTools.AddLayer(db, "torrero-print", false);
        var sheets = new[] { ("A4", "S-03", "大样图"), ("A3", "S-01", "一层平面图"), ("A3", "S-02", "二层/平面图") };
        using (var tr = db.TransactionManager.StartTransaction())
        {
            var ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
            for (int i = 0; i < sheets.Length; i++)
            {
                var f = frames.First(x => x.Name == sheets[i].Item1);
                var name = acSubFunction.acGetFrameName(db, 100, f);
                acSubFunction.acMakeBlockTableRecord(db, name, f, 100, layer);
                var at = new Point3d(i * 50000, 0, 0);
                acSubFunction.acInsertFrame(db.CurrentSpaceId, tr, at, name, 0, layer);
                foreach (var (box, text) in new[] { (f.TuHaoBox, sheets[i].Item2), (f.TuMingBox, sheets[i].Item3) })
                {
                    var t = new DBText { Position = at + new Vector3d(box.MinPoint.X * 100 + 50, box.MinPoint.Y * 100 + 50, 0), TextString = text, Height = 250 };
                    ms.AppendEntity(t);
                    tr.AddNewlyCreatedDBObject(t, true);
                }
            }
            tr.Commit();
        }
        return Application.DocumentManager.MdiActiveDocument.Editor.SelectAll(
            new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "INSERT") }));
    }

    // A running timer that closes and counts every window but the given form, such as message boxes
    Timer CloseOthers(Form form)
    {
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(x => x != form).ToList())
            {
                f.Close();
                messages++;
            }
        };
        timer.Start();
        return timer;
    }

    // Opens the print dialog on that drawing with title areas set in Frame.db; a timer closes the message boxes it shows
    void RunForm(bool isMerge, Action<acPlotInfoForm, ListView> act)
    {
        string db = PathInfo.GetFramePath(), backup = db + ".bak";
        File.Copy(db, backup, true);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        try
        {
            var fr = new Frame();
            foreach (var f in fr.Frames.Where(x => x.Name == "A3" || x.Name == "A4"))
            {
                f.TuHaoBox = new Extents3d(new Point3d(f.Width - 120, 5, 0), new Point3d(f.Width - 5, 20, 0));
                f.TuMingBox = new Extents3d(new Point3d(f.Width - 120, 25, 0), new Point3d(f.Width - 5, 45, 0));
            }
            fr.SaveFrames();
            var selection = MakeDrawing();
            using (var form = new acPlotInfoForm(isMerge, "批量打印", selection))
            using (CloseOthers(form))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal("批量打印", form.Text);
                Drawing.Control<TextBox>(form, "textBox_path").Text = dir;
                act(form, Drawing.Control<ListView>(form, "listView1"));
                Drawing.Control<Button>(form, "button_close").PerformClick();
                Assert.False(form.Visible);
            }
        }
        finally
        {
            File.Copy(backup, db, true);
            File.Delete(backup);
            Directory.Delete(dir, true);
        }
    }

    static void Print(Form form) => Drawing.Control<Button>(form, "button_print").PerformClick();

    static string[] Column(ListView lv, int col) => lv.Items.Cast<ListViewItem>().Select(x => x.SubItems[col].Text).ToArray();

    static float[][] PageSizes(string pdf)
    {
        var reader = new PdfReader(pdf);
        var sizes = Enumerable.Range(1, reader.NumberOfPages).Select(p => new[] { reader.GetPageSize(p).Width, reader.GetPageSize(p).Height }).ToArray();
        reader.Close();
        return sizes;
    }

    static void AssertSize(double w, double h, float[] size)
    {
        Assert.Equal(w, size[0], 0);
        Assert.Equal(h, size[1], 0);
    }

    [Fact]
    public void ListsSheetsByNumberAndPrintsEachToAPdfOfItsPaper()
    {
        RunForm(false, (form, lv) =>
        {
            Assert.Equal(new[] { "S-01", "S-02", "S-03" }, Column(lv, 0));
            Assert.Equal(new[] { "1", "2", "3" }, Column(lv, 1));
            Assert.Equal(new[] { "一层平面图", "二层/平面图", "大样图" }, Column(lv, 2));
            Assert.Equal(new[] { "A3", "A3", "A4" }, Column(lv, 3));
            Print(form);
            Assert.Equal(new[] { "已打印", "已打印", "已打印" }, Column(lv, 5));
            var files = Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { "S-01 一层平面图.pdf", "S-02 二层_平面图.pdf", "S-03 大样图.pdf" }, files);
            AssertSize(A3W, A3H, PageSizes(Path.Combine(dir, files[1])).Single());
            AssertSize(A4W, A4H, PageSizes(Path.Combine(dir, files[2])).Single());
        });
    }

    [Fact]
    public void MergedPrintJoinsTheSheetsInListOrderAndLeavesNoTempFolder()
    {
        var temps = Directory.GetDirectories(Path.GetTempPath());
        RunForm(true, (form, lv) =>
        {
            // each click on 序号 turns the order
            var click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Action sort = () => click.Invoke(lv, new object[] { new ColumnClickEventArgs(1) });
            sort();
            Assert.Equal(new[] { "3", "2", "1" }, Column(lv, 1));
            sort();
            Assert.Equal(new[] { "1", "2", "3" }, Column(lv, 1));
            sort();
            Assert.Equal(new[] { "S-03", "S-02", "S-01" }, Column(lv, 0));
            Drawing.Control<TextBox>(form, "textBox_name").Text = "合并";
            Print(form);
            Assert.Equal(new[] { "合并.pdf" }, Directory.GetFiles(dir).Select(Path.GetFileName));
            var pages = PageSizes(Path.Combine(dir, "合并.pdf"));
            Assert.Equal(3, pages.Length);
            AssertSize(A4W, A4H, pages[0]);
            AssertSize(A3W, A3H, pages[2]);
        });
        Assert.DoesNotContain(Directory.GetDirectories(Path.GetTempPath()), d => !temps.Contains(d) && d != dir);
    }

    [Fact]
    public void MergeOfAMissingSheetFileWarnsAndLeavesTheOutputFree()
    {
        Directory.CreateDirectory(dir);
        string merged = Path.Combine(dir, "合并.pdf");
        try
        {
            using (var owner = new Form())
            using (CloseOthers(owner))
            {
                Assert.False(PDFTools.MergePDFFile(owner, merged, new List<string> { Path.Combine(dir, "缺少.pdf") }));
            }
            Assert.Equal(1, messages);
            using (new FileStream(merged, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void OnlyCheckedSheetsPrintAndNothingWithoutOneOrAnOutputFolder()
    {
        RunForm(false, (form, lv) =>
        {
            foreach (ListViewItem item in lv.Items) item.Checked = false;
            Print(form);
            lv.Items[2].Checked = true;
            var path = Drawing.Control<TextBox>(form, "textBox_path");
            path.Text = "";
            Print(form);
            Assert.Equal(new[] { "", "", "" }, Column(lv, 5));
            Assert.Equal(2, messages);
            path.Text = dir;
            Print(form);
            Assert.Equal(new[] { "", "", "已打印" }, Column(lv, 5));
            Assert.Equal(new[] { "S-03 大样图.pdf" }, Directory.GetFiles(dir).Select(Path.GetFileName));
        });
    }

    [Fact]
    public void ExpiryDialogShowsTheServiceDownloadAddress()
    {
        using (var form = new VersionExpired_Form())
        {
            form.Show();
            Assert.Equal(ClientManager.ClientTools.TORRERO_DownloadAddress(Application.Version), Drawing.Control<LinkLabel>(form, "linkLabel_address").Text);
            Drawing.Control<Button>(form, "button_close").PerformClick();
            Assert.False(form.Visible);
        }
    }
}
