/*
 * Registers this plug-in's AutoCAD commands on one class. Most commands open a dialog form, some
 * are gated by a login check, and most upload a usage log through WebService. The form field acts
 * as a shared gate: a command returns without doing anything while a form it opened earlier is
 * still visible. The print commands run in two steps. The first step queues a ZOOM and then the
 * matching _form command through SendStringToExecute, and acSSPrompt carries a selection between
 * the two steps. The rest are diagnostics that write drawing, plot or entity data to the command
 * line or to files under C:\temp, plus a frame search that inserts print frames for frame outlines
 * found inside ordinary blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using TorveFen.PlotTools;
using ClassLibrary1;
using ClassLibrary1.SmartFrame;
using ClientManager;
using FormsTest2;
using MenuTools;
using SmartFrame;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace TorveFen
{
  public class CADCommand
  {
    private List<PrintInfo> acSheets = new List<PrintInfo>();
    /// <summary>
    /// Holds the last dialog these commands opened, and a visible one blocks every command that
    /// checks it. Modal dialogs are closed by the time ShowModalDialog returns, so the gate mainly
    /// matters for the modeless ones.
    /// </summary>
    private Form form;
    /// <summary>
    /// Selection handed to acPlotInfoForm. torrero_SelectPrint_form reads whatever the last
    /// selecting command stored here.
    /// </summary>
    private PromptSelectionResult acSSPrompt;

    [CommandMethod("DBreadxDATA")]
    public void DBreadxDATA_Test()
    {
      WebService.Upload_Log("DBreadxDATA");
      Document mdiActiveDocument = AcadApp.DocumentManager.MdiActiveDocument;
      Database database = mdiActiveDocument.Database;
      Editor editor = mdiActiveDocument.Editor;
      using (Transaction transaction = database.TransactionManager.StartTransaction())
      {
        // Opened for write because the application name may need to be added. Extended data under
        // a name can only be attached once that name is in the RegAppTable.
        RegAppTable regAppTable = (RegAppTable) database.RegAppTableId.GetObject(OpenMode.ForWrite);
        if (!regAppTable.Has("torrero-app"))
        {
          RegAppTableRecord appTableRecord = new RegAppTableRecord();
          appTableRecord.Name = "torrero-app";
          regAppTable.Add(appTableRecord);
          database.TransactionManager.AddNewlyCreatedDBObject(appTableRecord, true);
          editor.WriteMessage("\nappName注册成功++");
        }
        else
          editor.WriteMessage("\nappName已存在，不需重新注册++");
        PromptEntityOptions options = new PromptEntityOptions("\n设置提示信息");
        options.SetRejectMessage("选择的不是CAD字体，请重新选择");
        options.AddAllowedClass(typeof (DBText), true);
        options.AddAllowedClass(typeof (MText), true);
        PromptEntityResult promptEntityResult;
        // Re-prompts on every outcome except Cancel and a picked text. A picked DBText or MText
        // leaves through break, and any other status, such as a miss, prompts again.
        do
        {
          promptEntityResult = editor.GetEntity(options);
          if (promptEntityResult.Status == PromptStatus.OK)
          {
            Entity entity = transaction.GetObject(promptEntityResult.ObjectId, OpenMode.ForRead) as Entity;
            if (entity is DBText)
            {
              DBText dbText = entity as DBText;
              editor.WriteMessage("\nacDBText.TextString is: " + dbText.TextString + "\nObjectId=:" + dbText.ObjectId.ToString());
              ResultBuffer buf = new ResultBuffer();
              DateTime now = DateTime.Now;
              // The first typed value must be the registered application name. The two ASCII
              // strings after it form that application's group and share one timestamp.
              buf.Add(new TypedValue((int) DxfCode.ExtendedDataRegAppName, "torrero-app"));
              buf.Add(new TypedValue((int) DxfCode.ExtendedDataAsciiString, "torrero-app;a1+0.125;shujuhang;2+" + now.ToString()));
              buf.Add(new TypedValue((int) DxfCode.ExtendedDataAsciiString, "torrero-app;a1+0.125;shujuhang;3+" + now.ToString()));
              // The text was opened ForRead in this transaction, so it is upgraded to write before
              // XData and TextString change, then downgraded for the read-back.
              dbText.UpgradeOpen();
              dbText.XData = buf;
              dbText.TextString = "设置xDATA成功。" + now.ToString();
              dbText.DowngradeOpen();
              ResultBuffer resultBuffer = dbText.XData;
              editor.WriteMessage("\nResultBuffer .ToString() is : " + resultBuffer.ToString());
              editor.WriteMessage("\n========");
              // Prints each stored value with its DXF type code, showing exactly what the drawing
              // kept, including the name entry.
              ResultBufferEnumerator enumerator = resultBuffer.GetEnumerator();
              while (enumerator.MoveNext())
              {
                editor.WriteMessage("\nor.Current.Value.ToString() is : " + enumerator.Current.Value.ToString());
                editor.WriteMessage("\nor.Current.TypeCode.ToString()" + enumerator.Current.TypeCode.ToString());
                editor.WriteMessage("\n========");
              }
              editor.WriteMessage("\n");
              break;
            }
            // An MText pick ends the loop without writing any extended data.
            if (entity is MText)
            {
              break;
            }
          }
        }
        while (promptEntityResult.Status != PromptStatus.Cancel);
        // Commit keeps the new application name and the extended data; disposing without it would
        // abort both.
        transaction.Commit();
      }
    }

    public void SaveDXF()
    {
      WebService.Upload_Log("DBSaveDXF");
      // Writes the whole active drawing as DXF text. The C:\temp\1 folder must already exist, or
      // the export and the writes below fail.
      AcadApp.DocumentManager.MdiActiveDocument.Database.DxfOut("C:\\temp\\1\\frame_1.torrero", 1, DwgVersion.AC1024);
      string[] strArray1 = System.IO.File.ReadAllLines("C:\\temp\\1\\frame_1.torrero");
      List<string> list1 = strArray1.ToList();
      // A marker line goes in front of the DXF text for the .torrero copy.
      list1.Insert(0, "torrero_fff");
      string[] contents1 = list1.ToArray();
      System.IO.File.WriteAllLines("C:\\temp\\1\\frame-1.torrero", contents1);
      string[] strArray2 = System.IO.File.ReadAllLines("C:\\temp\\1\\frame-1.torrero");
      // The .dxf copy is rebuilt from contents1 in memory. Removing the marker at index 0 leaves
      // the same lines the export wrote.
      List<string> list2 = contents1.ToList();
      list2.RemoveAt(0);
      string[] contents2 = list2.ToArray();
      System.IO.File.WriteAllLines("C:\\temp\\1\\frame-2.dxf", contents2);
    }

    /// <summary>
    /// AcadApp.Preferences is a COM object, so this property chain is resolved at run time through
    /// dynamic. The result is the plotter configuration search folder.
    /// </summary>
    public string GetPrinterConfigPath(dynamic acadPreferences) => (string) acadPreferences.Files.PrinterConfigPath;

    /// <summary>
    /// Shows the expired-version dialog unless a form from this class is still visible;
    /// TORREROIsLogin repeats these steps when login fails.
    /// </summary>
    public void torrero_Versionexpired_Form()
    {
      if (this.form != null && this.form.Visible)
        return;
      this.form = new VersionExpired_Form();
      AcadApp.ShowModalDialog(this.form);
    }

    [CommandMethod("ACTEST")]
    public void torrero_ACTest()
    {
      WebService.Upload_Log("ACTEST");
      StringCollection docLayName = acSubFunction.GetDocLayName();
      Document mdiActiveDocument = AcadApp.DocumentManager.MdiActiveDocument;
      Editor editor = mdiActiveDocument.Editor;
      string cadVersion = AcadApp.Version.ToString();
      string publisher = AcadApp.Publisher.ToString();
      // A pointer is 8 bytes in a 64-bit process, so this reports the bitness of the running
      // AutoCAD process: a 64-bit host gives x64.
      string platform = IntPtr.Size == 8 ? "x64" : "x86";
      Screen[] allScreens = Screen.AllScreens;
      string osVersion = Environment.OSVersion.ToString();
      editor.WriteMessage("\n 获取CAD版本号: " + cadVersion);
      editor.WriteMessage("\n 获取CAD发行商: " + publisher);
      editor.WriteMessage("\n 获取系统是64位还是32位: " + platform);
      editor.WriteMessage("\n 获取系统上所有显示器的数组: " + allScreens.ToString());
      editor.WriteMessage("\n 获取系统标识符和版本号: " + osVersion);
      editor.WriteMessage("\n =====================");
      string printerConfigPath = this.GetPrinterConfigPath(AcadApp.Preferences);
      editor.WriteMessage("\n PrinterConfigDir=" + printerConfigPath);
      editor.WriteMessage("\n =====================");
      for (int index = 0; index < docLayName.Count; ++index)
        editor.WriteMessage("\nstrc 的第{0}个元素是{1}", index, docLayName[index]);
      // The transaction only reads the current layout and is disposed without Commit. The
      // PlotSettings built here is never added to the drawing, so nothing below changes the
      // document.
      using (Transaction transaction = mdiActiveDocument.Database.TransactionManager.StartTransaction())
      {
        LayoutManager layoutManager = LayoutManager.Current;
        Layout layout = transaction.GetObject(layoutManager.GetLayoutId(layoutManager.CurrentLayout), OpenMode.ForRead) as Layout;
        PlotInfo plotInfo = new PlotInfo();
        plotInfo.Layout = layout.ObjectId;
        // A fresh PlotSettings takes a copy of the layout's settings, so the validator calls below
        // can override area, scale and device without touching the layout. ModelType makes it
        // match model or paper space.
        PlotSettings plotSettings = new PlotSettings(layout.ModelType);
        plotSettings.CopyFrom(layout);
        PlotSettingsValidator validator = PlotSettingsValidator.Current;
        validator.SetPlotType(plotSettings, PlotType.Extents);
        validator.SetUseStandardScale(plotSettings, true);
        validator.SetStdScaleType(plotSettings, StdScaleType.ScaleToFit);
        validator.SetPlotCentered(plotSettings, true);
        validator.SetPlotConfigurationName(plotSettings, "TORRERO-PDF.pc3", "ANSI_A_(8.50_x_11.00_Inches)");
        plotInfo.OverrideSettings = plotSettings;
        // MatchEnabled lets the validator pick matching media when the requested one does not fit
        // the device.
        new PlotInfoValidator()
        {
          MediaMatchingPolicy = MatchingPolicy.MatchEnabled
        }.Validate(plotInfo);
        StringCollection plotDeviceList = validator.GetPlotDeviceList();
        editor.WriteMessage("\n========================");
        editor.WriteMessage("\nDevlist.Count is :" + plotDeviceList.Count.ToString());
        editor.WriteMessage("\n========================");
        // The media list is built for the device now set in plotSettings, so it covers that one
        // configuration.
        StringCollection canonicalMediaNameList = validator.GetCanonicalMediaNameList(plotSettings);
        editor.WriteMessage("\nTORRERO-PDF.pc3 可用的 Medialist.Count is :" + canonicalMediaNameList.Count.ToString());
        // Both overloads turn a canonical media name into its localized display name, one by index
        // and one by name.
        for (int index = 0; index < canonicalMediaNameList.Count; ++index)
        {
          validator.GetLocaleMediaName(plotSettings, index);
          validator.GetLocaleMediaName(plotSettings, canonicalMediaNameList[index]);
        }
        editor.WriteMessage("\n========================");
      }
      Version version = Assembly.GetAssembly(typeof (CADCommand)).GetName().Version;
      AssemblyName assemblyName = Assembly.GetAssembly(typeof (CADCommand)).GetName();
      editor.WriteMessage("\n程序名称是：" + assemblyName.ToString());
      editor.WriteMessage("\n程序版本号：" + version.ToString());
      editor.WriteMessage("\nPath.GetDirectoryName(Assembly.GetAssembly(typeof(Program)).Location) is :");
      editor.WriteMessage("\n程序所在目录\n" + Path.GetDirectoryName(Assembly.GetAssembly(typeof (CADCommand)).Location));
      // Printed next to the assembly's own folder above, so the two locations can be compared.
      editor.WriteMessage("\n程序所在目录" + ProgramInfo.PathOfTORRERO);
    }

    [CommandMethod("torrero_SetTitleArea")]
    public void torrero_SetTitleArea_form()
    {
      if (this.form != null && this.form.Visible)
        return;
      this.form = new SetTitleAreaForm();
      this.form.ShowInTaskbar = true;
      // Modeless, so control returns at once while the form stays open, and later gated commands
      // return early until it is closed.
      AcadApp.ShowModelessDialog(this.form);
      WebService.Upload_Log("torrero_SetTitleArea");
    }

    [CommandMethod("torrero_SelectPrint")]
    public void torrero_SelectPrint()
    {
      if (!this.TORREROIsLogin())
        return;
      // The selection is taken before the zoom and stored in the field. The queued
      // torrero_SelectPrint_form runs after this command ends and reads it from acSSPrompt.
      this.acSSPrompt = acPlotTools.GetSelectFrames();
      // The text is queued as typed input: ZOOM with option E zooms to extents, then the form
      // command runs once the zoom finishes. The last false keeps the command from echoing.
      AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute("ZOOM\nE\ntorrero_SelectPrint_form\n", false, false, false);
      WebService.Upload_Log(nameof (torrero_SelectPrint));
    }

    [CommandMethod("torrero_SelectPrint_form")]
    public void torrero_SelectPrint_form()
    {
      if (!this.TORREROIsLogin())
        return;
      if (this.form != null && this.form.Visible)
        return;
      // torrero_PrintAll_form passes true with its own title and all blocks; this call passes
      // false with the user's selection.
      this.form = new acPlotInfoForm(false, "自选打印", this.acSSPrompt);
      this.form.ShowInTaskbar = true;
      AcadApp.ShowModalDialog(this.form);
      WebService.Upload_Log(nameof (torrero_SelectPrint_form));
    }

    /// <summary>
    /// Checks login in three stages: the shared FormData.isLogin flag, then the registry, then the
    /// web service. The first success is cached in the flag so later calls skip the other two. On
    /// failure it clears the flag and shows the expired-version dialog, unless another form from
    /// this class is visible, and returns false either way.
    /// </summary>
    private bool TORREROIsLogin()
    {
      if (FormData.isLogin)
        return true;
      if (ClientTools.ReadRegistry())
      {
        FormData.isLogin = true;
        return true;
      }
      if (WebService.Login())
      {
        FormData.isLogin = true;
        return true;
      }
      FormData.isLogin = false;
      if (this.form != null && this.form.Visible)
        return false;
      this.form = new VersionExpired_Form();
      AcadApp.ShowModalDialog(this.form);
      return false;
    }

    [CommandMethod("torrero_PrintAll")]
    public void torrero_PrintAll()
    {
      // The log upload comes before the login check here, so it is sent even when login fails and
      // the command stops.
      WebService.Upload_Log(nameof (torrero_PrintAll));
      if (!this.TORREROIsLogin())
        return;
      AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute("ZOOM\nE\ntorrero_PrintAll_form\n", false, false, false);
    }

    [CommandMethod("torrero_PrintAll_form")]
    public void torrero_PrintAll_form()
    {
      // A successful TORREROIsLogin leaves isLogin true, so the second part reduces to the usual
      // visible-form check.
      if (!this.TORREROIsLogin() || this.form != null && this.form.Visible && FormData.isLogin)
        return;
      // The blocks are collected here, after the queued zoom has run, so the set reflects the
      // drawing at this point.
      this.acSSPrompt = acPlotTools.GetAllBlocks();
      this.form = new acPlotInfoForm(true, "批量打印", this.acSSPrompt);
      this.form.ShowInTaskbar = true;
      AcadApp.ShowModalDialog(this.form);
      WebService.Upload_Log(nameof (torrero_PrintAll_form));
    }

    [CommandMethod("torrero_InsertPrintBox")]
    public void torrero_InsertPrintBox_form()
    {
      if (this.form != null && this.form.Visible)
        return;
      this.form = new acCharuForm();
      AcadApp.ShowModalDialog(this.form);
      WebService.Upload_Log("torrero_InsertPrintBox");
    }

    [CommandMethod("torrero_AutoInsertPrintBox")]
    public void torrero_AutoInsertPrintBox()
    {
      // ZOOM A then ZOOM E run before the form command, and this path has no login check.
      AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute("ZOOM\nA\nZOOM\nE\ntorrero_AutoInsertPrintBox_form\n", false, false, false);
      WebService.Upload_Log(nameof (torrero_AutoInsertPrintBox));
    }

    [CommandMethod("torrero_AutoInsertPrintBox_form")]
    public void torrero_AutoInsertPrintBox_form()
    {
      if (this.form != null && this.form.Visible)
        return;
      this.form = new ProgressBar_Form();
      AcadApp.ShowModalDialog(this.form);
      WebService.Upload_Log(nameof (torrero_AutoInsertPrintBox_form));
    }

    [CommandMethod("torrero_ImportCustomFrame")]
    public void torrero_ImportCustomFrame_form()
    {
      if (this.form != null && this.form.Visible)
        return;
      this.form = new ImportCustomFrame_Form();
      this.form.ShowInTaskbar = true;
      AcadApp.ShowModalDialog(this.form);
      WebService.Upload_Log("torrero_ImportCustomFrame");
    }

    [CommandMethod("torrero_ExportCustomFrame")]
    public void torrero_ExportCustomFrame_form()
    {
      if (this.form != null && this.form.Visible)
        return;
      this.form = new ExportCustomFrame_Form();
      this.form.ShowInTaskbar = true;
      AcadApp.ShowModalDialog(this.form);
      WebService.Upload_Log("torrero_ExportCustomFrame");
    }

    [CommandMethod("torrero_CreateCustomFrame")]
    public void torrero_CreateCustomFrame_form()
    {
      if (this.form != null && this.form.Visible)
        return;
      this.form = new Form_CreateFrame();
      this.form.ShowInTaskbar = true;
      AcadApp.ShowModelessDialog(this.form);
      WebService.Upload_Log("torrero_CreateCustomFrame");
    }

    [CommandMethod("torrero_InsertCustomFrame")]
    public void torrero_InsertFrame_form()
    {
      // A failed login skips the form but still reaches the log upload below; a visible form
      // returns before the upload.
      if (this.TORREROIsLogin())
      {
        if (this.form != null && this.form.Visible)
          return;
        this.form = new Form_InsertFrame();
        this.form.ShowInTaskbar = true;
        AcadApp.ShowModalDialog(this.form);
      }
      WebService.Upload_Log("torrero_InsertCustomFrame");
    }

    [CommandMethod("torrero_EditCustomFrame")]
    public void torrero_EditFrame_form()
    {
      if (this.TORREROIsLogin())
      {
        if (this.form != null && this.form.Visible)
          return;
        this.form = new Form_EditFrame();
        this.form.ShowInTaskbar = true;
        AcadApp.ShowModalDialog(this.form);
      }
      WebService.Upload_Log("torrero_EditCustomFrame");
    }

    /// <summary>
    /// Finds frame outlines inside ordinary block references and inserts a matching print-frame
    /// block for each one. It first draws a red diagonal over the drawing extents, then another
    /// over each frame found. Inserted frames go on a layer made here, hits are counted per
    /// template in acFrameList, and an alert lists those counts at the end.
    /// </summary>
    public void torrero_AutoInsertPrintBox2()
    {
      Document mdiActiveDocument = AcadApp.DocumentManager.MdiActiveDocument;
      Matrix3d userCoordinateSystem = mdiActiveDocument.Editor.CurrentUserCoordinateSystem;
      Database database = mdiActiveDocument.Database;
      ObjectId currentSpaceId = database.CurrentSpaceId;
      Editor editor = mdiActiveDocument.Editor;
      Extents3d spaceExtents = acSubFunction.acGetCurrentSpaceExt(mdiActiveDocument);
      // The space extents come in world coordinates. They are moved into the current UCS, where
      // the diagonal below marks them.
      spaceExtents.TransformBy(userCoordinateSystem.Inverse());
      Point3d minPoint = spaceExtents.MinPoint;
      Point3d maxPoint = spaceExtents.MaxPoint;
      // Creates or gets the layer for the inserted frames. The false passed to SetLayerUnplottable
      // and color index 7 set how the layer prints and shows.
      ObjectId layerId = LayerTools.AddLayer(database, "torrero-print", false);
      LayerTools.SetLayerUnplottable(layerId, false);
      LayerTools.SetLayerColor(layerId, 7);
      // Frame templates. Each carries a Count that this method increments per insert, and the
      // summary at the end reads those counts.
      List<Frame> acFrameList = acSubFunction.acGetFrameList();
      bool noFrameFound = true;
      List<string> blockBlacklist = new List<string>();
      using (Transaction transaction = database.TransactionManager.StartTransaction())
      {
        BlockTableRecord currentSpace = transaction.GetObject(database.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord;
        int blockCount = 0;
        int frameCount = 0;
        TypedValue[] typedValueArray1 = new TypedValue[1]
        {
          new TypedValue((int) DxfCode.Start, "INSERT")
        };
        SelectionFilter filter = new SelectionFilter(typedValueArray1);
        // The space record stays ForRead and is upgraded only around each append, then downgraded
        // again.
        currentSpace.UpgradeOpen();
        Line entity = new Line(minPoint, maxPoint);
        entity.ColorIndex = 1;
        currentSpace.AppendEntity(entity);
        transaction.AddNewlyCreatedDBObject(entity, true);
        currentSpace.DowngradeOpen();
        PromptSelectionResult selection = editor.SelectAll(filter);
        if (selection.Status == PromptStatus.OK)
        {
          SelectionSet selectionSet = selection.Value;
          AcadApp.ShowAlertDialog("共含有" + selectionSet.Count.ToString() + "个图块要搜索");
          int searchedCount = 0;
          foreach (SelectedObject selectedObject in selectionSet)
          {
            ++searchedCount;
            Entity entity1 = selectedObject.ObjectId.GetObject(OpenMode.ForRead) as Entity;
            if (entity1 != null)
            {
              // The INSERT filter means each selected entity here is a block reference.
              BlockReference blockReference = entity1 as BlockReference;
              // Skips references already recognised as print frames, and block names already
              // blacklisted. Only rotations that land on a multiple of 90 degrees pass, within
              // 0.01 degrees on either side of it. For example, 1.5708 rad gives 90.0004°, which is
              // 0.0004 from 90, so it passes; 89.9996° passes too. 45° is skipped.
              if (!acSubFunction.isPrintFrame(blockReference, acFrameList) && Math.Abs(Math.IEEERemainder(blockReference.Rotation * 180.0 / Math.PI, 90.0)) <= 0.01 && !blockBlacklist.Contains(blockReference.Name))
              {
                ++blockCount;
                editor.WriteMessage("\n发现第{0}个非打印框图块\n", blockCount);
                // Walks the block's definition, not the reference, so the polyline extents below
                // are in block coordinates until transformed.
                BlockTableRecord blockDefinition = transaction.GetObject(blockReference.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                foreach (ObjectId entityId in blockDefinition)
                {
                  Entity entity2 = transaction.GetObject(entityId, OpenMode.ForRead) as Entity;
                  if (entity2 is Polyline)
                  {
                    Polyline pl = entity2 as Polyline;
                    Extents3d geometricExtents = pl.GeometricExtents;
                    // Polylines whose extents acHasFrameBlock reports as already framed are
                    // skipped, so no frame is inserted twice.
                    if (!acSubFunction.acHasFrameBlock(geometricExtents, blockReference, editor))
                    {
                      // Matches the polyline against the templates with a 0.1 tolerance. A match
                      // gives the template Index, a Scale, and whether the frame is turned
                      // (Rotation).
                      acFramePLinfo acFramePLinfo = acSubFunction.acGetFramePLinfo(pl, acFrameList, 0.1);
                      if (acFramePLinfo.isFrame)
                      {
                        ++frameCount;
                        Point3d position = acSubFunction.acGetposition(blockReference, geometricExtents, acFramePLinfo.Rotation);
                        editor.WriteMessage("\n检索到图纸" + acFramePLinfo.Name);
                        // Only the reference's X scale is used. The new frame's scale is x times
                        // the matched Scale, so for example 2 and 50 give 100.
                        double x = blockReference.ScaleFactors.X;
                        double rotation = blockReference.Rotation;
                        // A turned frame takes a quarter turn off the reference rotation, so a
                        // reference at π/2 (90°) gives 0.
                        if (acFramePLinfo.Rotation)
                          rotation -= Math.PI / 2.0;
                        // CompoundObjectTransform maps block coordinates to world, so the red
                        // diagonal drawn below lies over the frame as it appears in the drawing.
                        geometricExtents.TransformBy(blockReference.CompoundObjectTransform);
                        // The frame block name comes from the template and scale.
                        // acMakeBlockTableRecord builds the definition under that name before
                        // acInsertFrame references it.
                        string acGetFrameName = acSubFunction.acGetFrameName(database, x, acFrameList[acFramePLinfo.Index]);
                        editor.WriteMessage("第{0}个打印框名称为：" + acGetFrameName, frameCount);
                        acSubFunction.acMakeBlockTableRecord(database, acGetFrameName, acFrameList[acFramePLinfo.Index], x * acFramePLinfo.Scale, layerId);
                        ++acFrameList[acFramePLinfo.Index].Count;
                        acSubFunction.acInsertFrame(currentSpaceId, transaction, position, acGetFrameName, rotation, layerId);
                        noFrameFound = false;
                        currentSpace.UpgradeOpen();
                        Line line = new Line(geometricExtents.MinPoint, geometricExtents.MaxPoint);
                        line.ColorIndex = 1;
                        currentSpace.AppendEntity(line);
                        transaction.AddNewlyCreatedDBObject(line, true);
                        currentSpace.DowngradeOpen();
                      }
                    }
                  }
                }
                // A block name joins the blacklist only while noFrameFound is still true, meaning
                // no frame has been inserted yet in this run. Later references with that name are
                // then skipped by the test above.
                if (noFrameFound)
                {
                  blockBlacklist.Add(blockReference.Name);
                  noFrameFound = true;
                }
              }
            }
          }
          // searchedCount counts every selected object, skipped ones included, so it is compared
          // against the selection size.
          AcadApp.ShowAlertDialog("共含有" + selectionSet.Count.ToString() + "个图块要搜索\n实际搜索了" + searchedCount.ToString() + "个。");
        }
        editor.WriteMessage("\n程序运行结束");
        editor.WriteMessage("\nacBlockRef_Blacklist(图块黑名单)共含有{0}个元素。", blockBlacklist.Count);
        // Commit keeps the diagonals, the frame definitions and the inserted frames together.
        transaction.Commit();
        blockBlacklist.Clear();
      }
      string summary = string.Empty;
      int total = 0;
      // Only templates with at least one hit are listed. total adds them up, for example 3 of one
      // and 2 of another gives 5.
      for (int index = 0; index < acFrameList.Count; ++index)
      {
        if (acFrameList[index].Count > 0)
        {
          editor.WriteMessage("\n搜索到{0}图纸{1}个。", acFrameList[index].Name, acFrameList[index].Count);
          total += acFrameList[index].Count;
          summary = summary + acFrameList[index].Name + "：" + acFrameList[index].Count.ToString() + "个\n";
        }
      }
      AcadApp.ShowAlertDialog("共搜索到" + total.ToString() + "个打印框，其中：\n" + summary);
    }

    [CommandMethod("GetEntityType")]
    public void GetEntityType()
    {
      WebService.Upload_Log(nameof (GetEntityType));
      Document mdiActiveDocument = AcadApp.DocumentManager.MdiActiveDocument;
      Database database = mdiActiveDocument.Database;
      Editor editor = mdiActiveDocument.Editor;
      using (Transaction transaction = database.TransactionManager.StartTransaction())
      {
        PromptEntityResult result = editor.GetEntity("\nGetEntity(string)");
        if (result.Status == PromptStatus.OK)
        {
          Entity acEnt = transaction.GetObject(result.ObjectId, OpenMode.ForRead) as Entity;
          editor.WriteMessage("\nacEnt.ToString() is:" + acEnt.ToString());
          string[] contents = new string[0];
          string path1 = "C:\\temp\\对象属性.txt";
          int index = 0;
          // Polylines list their own public properties. Any other entity lists only the properties
          // Entity exposes, read from the actual object.
          if (acEnt is Polyline)
          {
            string header = "对象类型是:" + acEnt.ToString();
            // One slot per public property, plus the header at index 0. A getter that throws fails
            // in the editor call before index moves, and the catch fills that slot with an error
            // line instead.
            contents = new string[typeof (Polyline).GetProperties().Length + 1];
            contents[index++] = header;
            Polyline polyline = acEnt as Polyline;
            foreach (PropertyInfo property in typeof (Polyline).GetProperties())
            {
              try
              {
                editor.WriteMessage("\n{0}: {1}", property.Name, property.GetValue(polyline));
                contents[index++] = string.Format("{0} : {1}", property.Name, property.GetValue(polyline));
              }
              catch (System.Exception)
              {
                editor.WriteMessage("\nxx：{0}: 属性读取错误", property.Name);
                contents[index++] = "xx" + property.Name + ": 属性读取错误";
              }
            }
            // Overwrites the same UTF-8 file on every run, and the C:\temp folder must already
            // exist.
            System.IO.File.WriteAllLines(path1, contents, System.Text.Encoding.UTF8);
          }
          else
          {
            string header = "对象类型是:" + acEnt.ToString() + "以Entity的方式遍历属性结果如下：";
            contents = new string[typeof (Entity).GetProperties().Length + 1];
            contents[index++] = header;
            foreach (PropertyInfo property in typeof (Entity).GetProperties())
            {
              try
              {
                editor.WriteMessage("\n{0}: {1}", property.Name, property.GetValue(acEnt));
                contents[index++] = string.Format("{0} : {1}", property.Name, property.GetValue(acEnt));
              }
              catch (System.Exception)
              {
                editor.WriteMessage("\nxx：{0}: 属性读取错误", property.Name);
                contents[index++] = "xx" + property.Name + ": 属性读取错误";
              }
            }
            System.IO.File.WriteAllLines(path1, contents, System.Text.Encoding.UTF8);
          }
        }
        else
          editor.WriteMessage("\nGetEntity(string) is null.");
      }
    }

    [CommandMethod("TORRERO_AddMenu")]
    public void TORRERO_AddMenu()
    {
      WebService.Upload_Log(nameof (TORRERO_AddMenu));
      CUITools.AddMenu();
    }
  }
}
