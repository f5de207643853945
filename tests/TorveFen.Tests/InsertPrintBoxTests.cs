using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using ClassLibrary1;
using FormsTest2;
using TorveFen;
using TorveFen.PlotTools;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

public class InsertPrintBoxTests
{
    // Opens acCharuForm as torrero_InsertPrintBox does, fills it in and presses 插入 once it is shown;
    // a second timer (Mono does not re-enter a busy timer) closes any message box, then the form if
    // it is still open. Returns whether a message box was closed.
    static bool InsertWithForm(string frame, string scale, bool portrait, string answers)
    {
        Console.SetIn(new StringReader(answers));
        var form = new acCharuForm();
        bool clicked = false, boxClosed = false;
        using (var act = new Timer { Interval = 50 })
        using (var closer = new Timer { Interval = 100 })
        {
            act.Tick += (s, e) =>
            {
                act.Stop();
                clicked = true;
                var combo = Drawing.Control<ComboBox>(form, "comboBox_Frame");
                combo.SelectedIndex = combo.Items.IndexOf(frame);
                Drawing.Control<TextBox>(form, "textBox_Scale").Text = scale;
                Drawing.Control<RadioButton>(form, portrait ? "radioButton_V" : "radioButton_H").Checked = true;
                Drawing.Control<Button>(form, "button_Insert").PerformClick();
            };
            closer.Tick += (s, e) =>
            {
                if (!clicked) return;
                var others = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray();
                foreach (var f in others) { f.Close(); boxClosed = true; }
                if (others.Length == 0 && form.Visible) form.Close();
            };
            act.Start();
            closer.Start();
            AcadApp.ShowModalDialog(form);
        }
        return boxClosed;
    }

    [Fact]
    public void InsertingAPortraitA4GivesARotatedPrintBoxWithItsOwnDefinitionEachTime()
    {
        Document doc = AcadApp.DocumentManager.Add(null);
        Database db = doc.Database;
        InsertWithForm("A4", "50", true, "100,200\n");
        InsertWithForm("A4", "50", true, "5000,200\n");
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            var refs = Drawing.Space<BlockReference>(db);
            Assert.Equal(2, refs.Count);
            Assert.Equal(new Point3d(100, 200, 0), refs[0].Position);
            Assert.Equal(Math.PI / 2, refs[0].Rotation, 9);
            Assert.Equal("torrero-print", refs[0].Layer);
            Assert.NotEqual(refs[0].Name, refs[1].Name);
            foreach (var br in refs)
                Assert.Equal("DYK-franking;A4;50", ((BlockTableRecord)tr.GetObject(br.BlockTableRecord, OpenMode.ForRead)).Comments);
            tr.Commit();
        }
    }

    [Fact]
    public void AScaleThatIsNoNumberInsertsNothing()
    {
        Document doc = AcadApp.DocumentManager.Add(null);
        Assert.True(InsertWithForm("A3", "abc", false, "100,200\n"));
        Assert.Empty(Drawing.Space<BlockReference>(doc.Database));
    }

    [Fact]
    public void PickedTitleAreaIsSavedInFrameUnitsAndReadsTheTitle()
    {
        string backup = Path.GetTempFileName();
        File.Copy(FormData.acFramePath, backup, true);
        try
        {
            Document doc = AcadApp.DocumentManager.Add(null);
            Database db = doc.Database;
            Frame a3 = acSubFunction.acGetFrameList().Find(f => f.Name == "A3");
            ObjectId layer = LayerTools.AddLayer(db, "torrero-print", false);
            string boxHandle, textHandle;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                string name = acSubFunction.acGetFrameName(db, 100, a3);
                acSubFunction.acMakeBlockTableRecord(db, name, a3, 100, layer);
                boxHandle = acSubFunction.acInsertFrame(db.CurrentSpaceId, tr, new Point3d(1000, 500, 0), name, 0, layer).Handle.ToString();
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                var text = new DBText { Position = new Point3d(35000, 2500, 0), Height = 350, TextString = "一层平面图" };
                textHandle = space.AppendEntity(text).Handle.ToString();
                tr.AddNewlyCreatedDBObject(text, true);
                tr.Commit();
            }
            // The text is no print box and is asked again; then the title area's corners, last one first.
            Console.SetIn(new StringReader(textHandle + "\n" + boxHandle + "\n42000,3500\n31000,1500\n"));
            var form = new SetTitleAreaForm();
            AcadApp.ShowModelessDialog(form);
            try
            {
                Drawing.Control<Button>(form, "button_Pick").PerformClick();
                Drawing.Control<Button>(form, "button_TuMing").PerformClick();
                Drawing.Control<Button>(form, "button_Save").PerformClick();
            }
            finally { form.Close(); }

            var saved = new Frame().Frames.Find(f => f.Name == "A3").TuMingBox;
            Assert.True(acSubFunction.Extents3dEqual(new Extents3d(new Point3d(300, 10, 0), new Point3d(410, 30, 0)), saved), saved.ToString());
            var sheets = acPlotTools.GetAllBlocks().Value.GetSheetInfoList(doc, new ProgressBar());
            Assert.Equal("一层平面图", sheets.Single().TuMing);
        }
        finally
        {
            File.Copy(backup, FormData.acFramePath, true);
            File.Delete(backup);
        }
    }
}
