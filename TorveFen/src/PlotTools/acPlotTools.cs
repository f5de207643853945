/*
 * Sets up AutoCAD window plots and previews of rectangular sheet frames. It also lists plot style
 * sheets, selects block references, and turns selected frame blocks into PrintInfo records sorted
 * by drawing number. Callers first gather frames through the selection helpers and
 * GetSheetInfoList, then pass PrintInfo items to PlotSingleSheet, PlotMultiSheets or
 * SinglePlotPreview. Each of those opens a transaction, waits until no other plot is running, and
 * builds a validated PlotInfo through GetPlotInfo. It then steps an engine through BeginPlot,
 * BeginDocument, BeginPage, graphics generation, EndPage, EndDocument and EndPlot, in that nesting
 * order. None of these three plotting methods commits its transaction, so the PlotSettings objects
 * that GetPlotInfo adds are discarded when the transaction is disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using TorveFen;
using ClassLibrary1;
using acSurface = Autodesk.AutoCAD.DatabaseServices.Surface;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = Autodesk.AutoCAD.Runtime.Exception;
using MessageBox = System.Windows.Forms.MessageBox;

namespace TorveFen.PlotTools
{
    /// <summary>
    /// Holds no fields; the plotting and selection methods each read the active document afresh
    /// through Application.DocumentManager.MdiActiveDocument.
    /// </summary>
    internal static class acPlotTools
    {
        /// <summary>
        /// Builds a window plot of the given extents on the layout, using a named plot settings
        /// object that is added to the drawing's dictionary and to the caller's transaction.
        /// Returns false when no paper name contains acMediaName or the device rejects that paper, so
        /// callers must stop before starting the engine.
        /// </summary>
        public static bool GetPlotInfo(out PlotInfo acPlInfo, Layout acLayout, Extents2d acExt2D,
            string acDevice,
            string acMediaName,
            string acPlStyle, Transaction acTrans)
        {
            // The out parameter is assigned first so that it is set on every return path,
            // including the two early false returns.
            acPlInfo = new PlotInfo();
            // 指定打印布局
            acPlInfo.Layout = acLayout.ObjectId;
            // 创建一个打印设置对象
            var acPlSet = new PlotSettings(acLayout.ModelType);
            // Copying from the layout makes the new settings start from the layout's own device,
            // paper, scale and style sheet; the validator calls below only override selected
            // parts.
            acPlSet.CopyFrom(acLayout);
            // The name is fixed, not per sheet, so every call adds another settings object under
            // this same name.
            acPlSet.PlotSettingsName = "TORRERO_PlotSettings";
            acPlSet.AddToPlotSettingsDictionary(acLayout.Database);
            // Registering with the caller's transaction ties the object's lifetime to that
            // transaction, so acTrans must be open on the layout's database.
            acTrans.AddNewlyCreatedDBObject(acPlSet, true);
            // 更新打印设置
            var acPlSetVdr = PlotSettingsValidator.Current;
            // The window is given in the layout's coordinates; it only takes effect because the
            // plot type is switched to Window next.
            acPlSetVdr.SetPlotWindowArea(acPlSet, acExt2D);
            //设置打印类型为窗口
            acPlSetVdr.SetPlotType(acPlSet, Autodesk.AutoCAD.DatabaseServices.PlotType.Window);
            // 设置居中打印
            acPlSetVdr.SetUseStandardScale(acPlSet, true);
            // With ScaleToFit, the window is stretched to the printable area, so only the aspect
            // ratio of acExt2D matters, and that feeds the rotation choice below.
            acPlSetVdr.SetStdScaleType(acPlSet, StdScaleType.ScaleToFit);
            try
            {
                // If the device rejects millimetre units, the exception is swallowed and the units
                // copied from the layout remain.
                acPlSetVdr.SetPlotPaperUnits(acPlSet, Autodesk.AutoCAD.DatabaseServices.PlotPaperUnit.Millimeters);
            }
            catch (System.Exception)
            {
            }

            // Centering places the fitted window in the middle of the paper instead of at the
            // printable-area origin.
            acPlSetVdr.SetPlotCentered(acPlSet, true);

            // Without ShowPlotStyles, the style sheet chosen below would not affect the plotted
            // output.
            acPlSet.ShowPlotStyles = true;

            acPlSet.DrawViewportsFirst = true;

            // Validate打印设置 将刷新图纸和打印设备列表
            acPlSetVdr.RefreshLists(acPlSet);

            // 设置打印设备为 pc3
            acPlSetVdr.SetPlotConfigurationName(acPlSet, acDevice, "ANSI_A_(8.50_x_11.00_Inches)");

            // 搜索图纸列表，设置打印图纸尺寸
            var acMName = GetMediaName(acPlSetVdr, acMediaName, acPlSet);
            // An empty result means no canonical paper name of the device contains acMediaName;
            // the user is told and no settings are used.
            if (string.IsNullOrEmpty(acMName))
            {
                MessageBox.Show("无法找到合适的打印尺寸");
                return false;
            }

            // This second call replaces the placeholder paper with the matched one; a device that
            // refuses it ends the method with false and no message.
            try
            {
                acPlSetVdr.SetPlotConfigurationName(acPlSet, acDevice, acMName);
            }
            catch (System.Exception)
            {
                return false;
            }

            // 搜索可用的 Plot stylesheet
            try
            {
                // The style sheet is only set when it differs; any AutoCAD error here is ignored
                // and the copied style sheet stays.
                if (acPlSet.CurrentStyleSheet != acPlStyle)
                {
                    acPlSetVdr.SetCurrentStyleSheet(acPlSet, acPlStyle);
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
            }


            // 指定打印方向
            var acPlotWidth = acExt2D.MaxPoint.X - acExt2D.MinPoint.X;
            var acPlotHeight = acExt2D.MaxPoint.Y - acExt2D.MinPoint.Y;
            // Rotation aligns the window's long side with the paper's long side. Example: a 420 x
            // 297 window on paper reported as 210 x 297 is wider than tall on portrait paper, so
            // Degrees090 is chosen.
            if (acPlotWidth > acPlotHeight)
            {
                if (acPlSet.PlotPaperSize.X > acPlSet.PlotPaperSize.Y)
                {
                    acPlSetVdr.SetPlotRotation(acPlSet, PlotRotation.Degrees000);
                }
                else
                {
                    acPlSetVdr.SetPlotRotation(acPlSet, PlotRotation.Degrees090);
                }
            }
            else
            {
                // For a window that is as tall or taller than it is wide, landscape paper needs a
                // quarter turn, and portrait paper needs none.
                if (acPlSet.PlotPaperSize.X > acPlSet.PlotPaperSize.Y)
                {
                    acPlSetVdr.SetPlotRotation(acPlSet, PlotRotation.Degrees090);
                }
                else
                {
                    acPlSetVdr.SetPlotRotation(acPlSet, PlotRotation.Degrees000);
                }
            }

            // The layout id still names the source layout, and these settings override its stored
            // ones for this plot only.
            acPlInfo.OverrideSettings = acPlSet;
            var acPlInfoVdr = new PlotInfoValidator
            {
                MediaMatchingPolicy = MatchingPolicy.MatchEnabled
            };
            // The engines receive acPlInfo only after this validation, which checks the overrides
            // against the device; MatchEnabled allows the media to be matched.
            acPlInfoVdr.Validate(acPlInfo);
            return true;
        }

        /// <summary>
        ///     打印单张布局
        /// </summary>
        /// <param name="acSheet"></param>要打印的图纸信息
        /// <param name="acDevice"></param>指定打印设备的名称（例如：TORRERO_PDF.pc3）
        /// <param name="acPlStyle"></param>指定打印样式名称（例如：彩色打印）
        /// <param name="acPath"></param>指定打印路径
        /// <param name="press"></param>打印进度文字
        /// <param name="isPreview"></param>是否为预览
        public static void PlotSingleSheet(PrintInfo acSheet, string acDevice, string acPlStyle, string acPath,
            string press, bool isPreview)
        {
            // 获取当前文档及数据库
            var acDoc = Application.DocumentManager.MdiActiveDocument;
            // The database supplies the transaction in which the layout is read and GetPlotInfo
            // registers its settings.
            var acCurDb = acDoc.Database;
            var ed = acDoc.Editor;

            // Echoes the device to the command line so the chosen output extension can be checked
            // against it.
            ed.WriteMessage($"\nacDevice={acDevice}");
            // 设置文件名
            var fileName = string.Empty;

            // This transaction is never committed, so the settings object added by GetPlotInfo is
            // rolled back when the using block ends.
            using (var acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                // 布局管理器，当前布局
                var acLayoutMag = LayoutManager.Current;
                // The current layout is used, so acSheet.Extent2d must be in that layout's
                // coordinates.
                var acLayout =
                    acTrans.GetObject(
                        acLayoutMag.GetLayoutId(acLayoutMag.CurrentLayout),
                        OpenMode.ForRead) as Layout;
                // Creates the output folder on demand; CreateDirectory also builds any missing
                // parent folders.
                if (!Directory.Exists(acPath))
                {
                    Directory.CreateDirectory(acPath);
                }

                // The arguments mean: not a preview dialog, one sheet, with a cancel-sheet button.
                var acPlProgDlg = new PlotProgressDialog(false, 1, true);

                using (acPlProgDlg)
                {
                    // Polls every 100 ms until any running plot finishes, because only one plot
                    // job can run at a time; there is no timeout.
                    while (PlotFactory.ProcessPlotState != ProcessPlotState.NotPlotting)
                    {
                        Thread.Sleep(100);
                    }


                    // After the loop above, this test only fails if another plot starts in
                    // between.
                    if (PlotFactory.ProcessPlotState == ProcessPlotState.NotPlotting)
                    {
                        // BACKGROUNDPLOT is saved and set to 0, so the plot runs in the foreground
                        // and completes before the method returns; it is restored on both normal
                        // and early exits.
                        var acSSM = (short) Application.GetSystemVariable("BACKGROUNDPLOT");
                        Application.SetSystemVariable("BACKGROUNDPLOT", 0);

                        using (var acPlEng = PlotFactory.CreatePublishEngine())
                        {
                            // 设置进度条
                            if (isPreview)
                            {
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.DialogTitle, "预览作业进度");
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.CancelSheetButtonMessage, "取消");
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetProgressCaption, "正在初始化预览程序……");
                                // The preview branch builds a .log name by direct concatenation of
                                // acPath and the sheet name.
                                fileName = acPath + acSheet.FName + ".log";
                            }
                            else
                            {
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.DialogTitle, "打印作业进度");
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.CancelSheetButtonMessage, "取消");
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetProgressCaption, "打印进度：");
                                // Only these two device names pick an output extension; for any
                                // other device, fileName stays empty.
                                if (acDevice == "TORRERO-PDF.pc3")
                                {
                                    fileName = acPath + "\\" + acSheet.FName + ".pdf";
                                }
                                else if (acDevice == "TORRERO-DWF.pc3")
                                {
                                    fileName = acPath + "\\" + acSheet.FName + ".dwf";
                                }

                                // Logs the final output path, which helps when a device name
                                // matched neither branch.
                                ed.WriteMessage($"\nfileName={fileName}");
                            }

                            // The whole-job bar runs from 0 to 100 and jumps straight to 100 at
                            // the end, because there is only one sheet.
                            acPlProgDlg.LowerPlotProgressRange = 0;
                            acPlProgDlg.UpperPlotProgressRange = 100;
                            acPlProgDlg.PlotProgressPos = 0;

                            acPlProgDlg.OnBeginPlot();
                            acPlProgDlg.IsVisible = true;
                            // 打印布局信息
                            if (!GetPlotInfo(out var acPlInfo, acLayout, acSheet.Extent2d,
                                acDevice, acSheet.MediaName, acPlStyle, acTrans))
                            {
                                // Restores the saved system variable before the early return; the
                                // using blocks then dispose the engine and the dialog.
                                Application.SetSystemVariable("BACKGROUNDPLOT", acSSM);
                                return;
                            }


                            ed.WriteMessage($"\n开始打印");
                            // The engine takes the dialog so it can report progress and
                            // cancellation through it during the job.
                            acPlEng.BeginPlot(acPlProgDlg, null);
                            // Arguments: the validated PlotInfo, the drawing name, no extra data,
                            // one copy, plot to file set to true, and the output file name.
                            acPlEng.BeginDocument(acPlInfo,
                                acDoc.Name, null, 1, true, fileName);

                            if (isPreview)
                            {
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetProgressCaption, "正在准备预览程序：");
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetName, "");
                            }
                            else
                            {
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetProgressCaption, $"打印进度：{press}");
                                acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetName, $"正在打印：{acSheet.FName}");
                            }

                            // Sheet-level progress is started only after BeginDocument, matching
                            // the engine's document-then-sheet nesting.
                            acPlProgDlg.OnBeginSheet();
                            acPlProgDlg.LowerSheetProgressRange = 0;
                            acPlProgDlg.UpperSheetProgressRange = 100;
                            acPlProgDlg.SheetProgressPos = 0;

                            var acPageInfo1 = new PlotPageInfo();
                            // The third argument marks this page as the last page of the document,
                            // which holds for a single sheet.
                            acPlEng.BeginPage(acPageInfo1, acPlInfo, true, null);
                            // The begin/end graphics pair is what makes the engine render the page
                            // content between BeginPage and EndPage.
                            acPlEng.BeginGenerateGraphics(null);
                            acPlEng.EndGenerateGraphics(null);
                            acPlEng.EndPage(null);

                            // The end calls run in reverse order of the begin calls: sheet, then
                            // document, then the whole plot.
                            acPlProgDlg.SheetProgressPos = 100;
                            acPlProgDlg.OnEndSheet();
                            acPlEng.EndDocument(null);

                            acPlProgDlg.PlotProgressPos = 100;
                            acPlProgDlg.OnEndPlot();
                            acPlEng.EndPlot(null);
                        }
                        // Restores BACKGROUNDPLOT after the engine has been disposed.
                        Application.SetSystemVariable("BACKGROUNDPLOT", acSSM);
                    }
                }
            }
        }

        /// <summary>
        ///     打印多张布局
        /// </summary>
        /// <param name="acSheets"></param>要打印的图纸信息列表
        /// <param name="acDevice"></param>指定打印设备的名称（例如：TORRERO_PDF.pc3）
        /// <param name="acPlStyle"></param>指定打印样式名称（例如：彩色打印）
        /// <param name="fullFileName"></param>指定打印文件路径
        /// <param name="ismultiprint"></param>是否打印到同一文件
        public static void PlotMultiSheets(List<PrintInfo> acSheets, string acDevice, string acPlStyle,
            string fullFileName,
            bool ismultiprint = true)
        {
            // 获取当前文档及数据库
            var acDoc = Application.DocumentManager.MdiActiveDocument;

            // As with the single sheet, this transaction is never committed, so every settings
            // object added during the loop is rolled back at the end.
            using (var acTrans = acDoc.Database.TransactionManager.StartTransaction())
            {
                // 布局管理器，当前布局
                var acLayoutMag = LayoutManager.Current;
                // Every sheet is plotted from this one layout; sheets differ only in their extents
                // and paper.
                var acLayout =
                    acTrans.GetObject(
                        acLayoutMag.GetLayoutId(acLayoutMag.CurrentLayout),
                        OpenMode.ForRead) as Layout;


                // 设置文件名
                var PlotSheetNumber = acSheets.Count;

                // In separate-file mode, the drawing's full path gives the base name. Example: a
                // drawing D:\a\b.dwg on layout Model gives D:\a\b-Model.
                var acDwgPath = acDoc.Name;
                var pos = acDwgPath.LastIndexOf(@"\");
                var fileName = "C:\\temp";
                // Without a backslash in the document name, the fixed default base name is kept.
                if (pos > 0)
                {
                    pos = acDwgPath.LastIndexOf(".");
                    fileName = acDwgPath.Remove(pos) + "-" + acLayout.LayoutName;
                }

                // An empty list returns before any engine or dialog is created.
                if (PlotSheetNumber == 0)
                {
                    return;
                }

                // Waits in 100 ms steps for any running plot to finish, with no timeout.
                while (PlotFactory.ProcessPlotState != ProcessPlotState.NotPlotting)
                {
                    Thread.Sleep(100);
                }


                if (PlotFactory.ProcessPlotState == ProcessPlotState.NotPlotting)
                {
                    // Here the engine is created before the dialog, and both are disposed at the
                    // end of the nested using blocks.
                    using (var acPlEng = PlotFactory.CreatePublishEngine())
                    {
                        var acPlProgDlg = new PlotProgressDialog(false, 1, true);
                        using (acPlProgDlg)
                        {
                            // The dialog texts are fixed English captions, while the per-sheet
                            // status lines below are set in Chinese.
                            acPlProgDlg.set_PlotMsgString(
                                PlotMessageIndex.DialogTitle,
                                "Plot Progress");
                            acPlProgDlg.set_PlotMsgString(
                                PlotMessageIndex.CancelJobButtonMessage,
                                "Cancel Job");
                            acPlProgDlg.set_PlotMsgString(
                                PlotMessageIndex.CancelSheetButtonMessage,
                                "Cancel Sheet");
                            acPlProgDlg.set_PlotMsgString(
                                PlotMessageIndex.SheetSetProgressCaption,
                                "Sheet Set Progress");
                            acPlProgDlg.set_PlotMsgString(
                                PlotMessageIndex.SheetProgressCaption,
                                "Sheet Progress");

                            // The job bar only moves from 0 to 100 at the end; per-sheet movement
                            // is shown in the sheet bar.
                            acPlProgDlg.LowerPlotProgressRange = 0;
                            acPlProgDlg.UpperPlotProgressRange = 100;
                            acPlProgDlg.PlotProgressPos = 0;

                            acPlProgDlg.OnBeginPlot();
                            acPlProgDlg.IsVisible = true;
                            // One plot holds every sheet's document.
                            acPlEng.BeginPlot(acPlProgDlg, null);

                            // Each sheet gets its own GetPlotInfo call, so its extents and media
                            // can differ from the other sheets.
                            for (var i = 0; i < PlotSheetNumber; i++)
                            {
                                // 打印布局信息
                                if (!GetPlotInfo(out var acPlInfo, acLayout, acSheets[i].Extent2d, acDevice,
                                    acSheets[i].MediaName, acPlStyle, acTrans))
                                {
                                    // A sheet whose settings fail ends the loop. A shared document
                                    // already begun is closed here, and the plot below.
                                    if (ismultiprint && i > 0) acPlEng.EndDocument(null);
                                    break;
                                }


                                // In shared-file mode, the document is begun only on the first
                                // sheet, with fullFileName; later sheets add pages to that one
                                // document.
                                if (ismultiprint)
                                {
                                    if (i == 0)
                                    {
                                        acPlEng.BeginDocument(
                                            acPlInfo,
                                            acDoc.Name, null, 1, true, fullFileName
                                        );
                                    }
                                }
                                else
                                {
                                    // Each sheet gets its own file, numbered after the drawing
                                    // and layout name, e.g. D:\a\b-Model-2.
                                    acPlEng.BeginDocument(
                                        acPlInfo,
                                        acDoc.Name, null, 1, true, fileName + "-" + (i + 1));
                                }

                                // The status line names the drawing and layout, which are the same
                                // for every sheet.
                                acPlProgDlg.set_PlotMsgString(
                                    PlotMessageIndex.Status,
                                    "正在打印: " + acDoc.Name + " - " +
                                    acLayout.LayoutName);
                                // The caption shows position over total; for example, sheet index
                                // 1 of 3 reads 打印进度2\3.
                                acPlProgDlg.set_PlotMsgString(
                                    PlotMessageIndex.SheetProgressCaption,
                                    "打印进度" + (i + 1) + "\\" +
                                    PlotSheetNumber);
                                // Sheet progress restarts at 0 for each sheet and is set to 100
                                // after its page ends.
                                acPlProgDlg.OnBeginSheet();
                                acPlProgDlg.LowerSheetProgressRange = 0;
                                acPlProgDlg.UpperSheetProgressRange = 100;
                                acPlProgDlg.SheetProgressPos = 0;

                                var acPageInfo1 = new PlotPageInfo();

                                // The last-page flag is true in shared mode only on the final
                                // index (for 3 sheets: false, false, true); in separate mode, each
                                // page is the last of its own document.
                                acPlEng.BeginPage(acPageInfo1, acPlInfo,
                                    ismultiprint ? i == acSheets.Count - 1 : true, null);
                                acPlEng.BeginGenerateGraphics(null);
                                acPlEng.EndGenerateGraphics(null);
                                // EndPage must follow graphics generation before the document can
                                // be ended or another page begun.
                                acPlEng.EndPage(null);

                                acPlProgDlg.SheetProgressPos = 100;
                                acPlProgDlg.OnEndSheet();

                                if (ismultiprint)
                                {
                                    // The shared document is closed only after the final sheet; in
                                    // separate mode, each sheet's document is closed right after
                                    // its page.
                                    if (i == PlotSheetNumber - 1)
                                    {
                                        acPlEng.EndDocument(null);
                                    }
                                }
                                else
                                {
                                    acPlEng.EndDocument(null);
                                }
                            }

                            // These end calls also run after the loop exits through break, so the
                            // plot is always closed.
                            acPlProgDlg.PlotProgressPos = 100;
                            acPlProgDlg.OnEndPlot();
                            acPlEng.EndPlot(null);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     获取所有CTB颜色打印样式表
        /// </summary>
        /// <returns></returns>
        public static StringCollection GetColorPlotStyles()
        {
            // The returned collection is new on each call, so callers may change it freely.
            var colStyle = new StringCollection();

            var strlist = PlotSettingsValidator.Current.GetPlotStyleSheetList();
            for (var i = 0; i < strlist.Count; i++)
            {
                var style = strlist[i];
                // EndsWith is case-sensitive here, so only names ending in lowercase ctb are kept;
                // the order follows the validator's list.
                if (style.EndsWith("ctb"))
                {
                    colStyle.Add(style);
                }
            }

            return colStyle;
        }

        /// <summary>
        ///     获取所有STB名称样式表
        /// </summary>
        /// <returns></returns>
        public static StringCollection GetNamedPlotStyles()
        {
            var colStyle = new StringCollection();

            var strlist = PlotSettingsValidator.Current.GetPlotStyleSheetList();
            for (var i = 0; i < strlist.Count; i++)
            {
                var style = strlist[i];
                // Uses the same case-sensitive suffix test as GetColorPlotStyles, here for stb.
                if (style.EndsWith("stb"))
                {
                    colStyle.Add(style);
                }
            }

            return colStyle;
        }

        /// <summary>
        ///     打印预览
        /// </summary>
        /// <param name="acSheet"></param>要预览的图纸信息
        /// <param name="acPlStyle"></param>要使用的打印样式名称
        /// <param name="acPath"></param>要保存打印路径
        /// <param name="index"></param>当前图纸序号
        /// <param name="total"></param>图纸总数
        /// <param name="acDevice"></param>要使用的打印机名称
        /// <returns></returns>
        public static PreviewEndPlotStatus SinglePlotPreview(PrintInfo acSheet, string acPlStyle, string acPath,
            int index, int total, string acDevice = "TORRERO-PDF.pc3")
        {
            // Cancel is returned unless the preview runs to its end and reports another status
            // from the preview window.
            var endPlotStatus = PreviewEndPlotStatus.Cancel;
            // 获取当前文档及数据库
            var acDoc = Application.DocumentManager.MdiActiveDocument;

            using (var acTrans = acDoc.Database.TransactionManager.StartTransaction())
            {
                // 布局管理器，当前布局
                var acLayoutMag = LayoutManager.Current;
                var acLayout =
                    acTrans.GetObject(
                        acLayoutMag.GetLayoutId(acLayoutMag.CurrentLayout),
                        OpenMode.ForRead) as Layout;

                // The arguments mean: a preview dialog, one sheet, and no cancel-sheet button.
                var acPlProgDlg = new PlotProgressDialog(true, 1, false);

                // Spins without sleeping until the plot state is NotPlotting.
                do
                {
                } while (PlotFactory.ProcessPlotState != ProcessPlotState.NotPlotting);


                if (PlotFactory.ProcessPlotState == ProcessPlotState.NotPlotting)
                {
                    using (var acPlEng = PlotFactory.CreatePublishEngine())
                    {
                    }

                    // BACKGROUNDPLOT is forced to 0 for the preview and restored on both exits.
                    var acSSM = (short) Application.GetSystemVariable("BACKGROUNDPLOT");
                    Application.SetSystemVariable("BACKGROUNDPLOT", 0);
                    // 打印布局信息
                    if (!GetPlotInfo(out var acPlInfo, acLayout, acSheet.Extent2d, acDevice,
                        acSheet.MediaName, acPlStyle, acTrans))
                    {
                        // The dialog is not yet inside its using block on this path, so it has to
                        // be disposed explicitly.
                        acPlProgDlg.Dispose();
                        Application.SetSystemVariable("BACKGROUNDPLOT", acSSM);
                        return PreviewEndPlotStatus.Cancel;
                    }

                    // The flags tell the preview window which navigation buttons to offer, based
                    // on the sheet's position within the list being previewed.
                    using (var acPlEng = PlotFactory.CreatePreviewEngine(GetPreviewFlag(index, total)))
                    {
                        // 设置进度条
                        using (acPlProgDlg)
                        {
                            acPlProgDlg.set_PlotMsgString(PlotMessageIndex.DialogTitle,
                                "Plot Progress");
                            acPlProgDlg.set_PlotMsgString(PlotMessageIndex.CancelJobButtonMessage,
                                "Cancel Job");
                            acPlProgDlg.set_PlotMsgString(PlotMessageIndex.CancelSheetButtonMessage,
                                "Cancel Sheet");
                            acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetSetProgressCaption,
                                "Sheet Set Progress");
                            acPlProgDlg.set_PlotMsgString(PlotMessageIndex.SheetProgressCaption,
                                "Sheet Progress");

                            acPlProgDlg.LowerPlotProgressRange = 0;
                            acPlProgDlg.UpperPlotProgressRange = 100;
                            acPlProgDlg.PlotProgressPos = 0;

                            acPlProgDlg.OnBeginPlot();
                            acPlProgDlg.IsVisible = true;

                            acPlEng.BeginPlot(acPlProgDlg, null);


                            var fileName = acPath + acSheet.FName + ".pdf";
                            // Plot to file is false here, so the engine shows a preview instead of
                            // writing the named file.
                            acPlEng.BeginDocument(acPlInfo,
                                acDoc.Name, null, 1, false, fileName);

                            acPlProgDlg.OnBeginSheet();
                            acPlProgDlg.LowerSheetProgressRange = 0;
                            acPlProgDlg.UpperSheetProgressRange = 100;
                            acPlProgDlg.SheetProgressPos = 0;

                            var acPageInfo1 = new PlotPageInfo();
                            acPlEng.BeginPage(acPageInfo1, acPlInfo, true, null);
                            acPlEng.BeginGenerateGraphics(null);
                            acPlEng.EndGenerateGraphics(null);
                            // The PreviewEndPlotInfo receives the user's choice from the preview
                            // window when the page ends.
                            var endPage = new PreviewEndPlotInfo();
                            acPlEng.EndPage(endPage);

                            acPlProgDlg.SheetProgressPos = 100;
                            acPlProgDlg.OnEndSheet();
                            acPlEng.EndDocument(null);

                            acPlProgDlg.PlotProgressPos = 100;
                            acPlProgDlg.OnEndPlot();
                            acPlEng.EndPlot(null);

                            // The user's choice is read only after EndPlot, and the caller uses it
                            // to decide whether to plot, move to another sheet, or stop.
                            endPlotStatus = endPage.Status;
                        }
                    }
                    // Restores the saved plot setting once the preview engine has been disposed.
                    Application.SetSystemVariable("BACKGROUNDPLOT", acSSM);
                }
            }

            return endPlotStatus;
        }

        #region 获取打印相关实体块

        /// <summary>
        /// Selects every block reference, also those outside the current view. Only INSERT
        /// entities pass the filter.
        /// </summary>
        public static PromptSelectionResult GetAllBlocks()
        {
            var acDoc = Application.DocumentManager.MdiActiveDocument;
            var acCurDb = acDoc.Database;
            var ed = acDoc.Editor;

            PromptSelectionResult psr;

            using (var acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                // The current space is opened for read inside a transaction that is disposed
                // before the result is returned.
                acTrans.GetObject(acCurDb.CurrentSpaceId, OpenMode.ForRead);
                var values = new TypedValue[]
                {
                    new TypedValue((int) DxfCode.Start, "INSERT")
                };
                var filter = new SelectionFilter(values);
                // The result is returned as is, so callers need to check Status before they read
                // Value.
                psr = ed.SelectAll(filter);
            }

            return psr;
        }

        /// <summary>
        ///     获取布局框
        /// </summary>
        public static PromptSelectionResult GetAllSheetInfoList2()
        {
            // Besides returning every INSERT selection, this writes a line into the drawing.
            var acDoc = Application.DocumentManager.MdiActiveDocument;
            var acCurDb = acDoc.Database;
            var ed = acDoc.Editor;

            // The extents come from acSubFunction.acGetCurrentSpaceExt and are only used for the
            // line's endpoints.
            var spaceExt = acSubFunction.acGetCurrentSpaceExt(acDoc);
            var start = spaceExt.MinPoint;
            var end = spaceExt.MaxPoint;

            var values = new TypedValue[]
            {
                new TypedValue((int) DxfCode.Start, "INSERT")
            };
            var filter = new SelectionFilter(values);
            var psr = ed.SelectAll(filter);

            using (var trans = acCurDb.TransactionManager.StartTransaction())
            {
                var ms = trans.GetObject(acCurDb.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord;
                // The space is reopened for write only for as long as it takes to append the line.
                ms.UpgradeOpen();

                // The line runs from the maximum to the minimum corner of the space extents, in
                // ACI color 2 (yellow).
                var line = new Line(end, start)
                {
                    ColorIndex = 2
                };

                ms.AppendEntity(line);
                trans.AddNewlyCreatedDBObject(line, true);
                ms.DowngradeOpen();
                // Committing keeps the line in the drawing after this method returns.
                trans.Commit();
            }


            return psr;
        }

        /// <summary>
        /// Prompts the user to pick objects interactively; the filter lets only block references
        /// into the selection.
        /// </summary>
        public static PromptSelectionResult GetSelectFrames()
        {
            var acDoc = Application.DocumentManager.MdiActiveDocument;
            var acCurDb = acDoc.Database;
            var ed = acDoc.Editor;

            var values = new TypedValue[]
            {
                new TypedValue((int) DxfCode.Start, "INSERT")
            };
            var filter = new SelectionFilter(values);
            return ed.GetSelection(filter);
        }

        #endregion

        #region 辅助功能

        // 选择可用的图纸尺寸
        public static string GetMediaName(PlotSettingsValidator acPlSetVdr,
            string acMediaName,
            PlotSettings acPlSet)
        {
            // The candidate names are the canonical paper names of the device currently set on
            // acPlSet, so the device must be set before this call.
            var acCanonicalMedia = acPlSetVdr.GetCanonicalMediaNameList(acPlSet);
            foreach (var acMedia in acCanonicalMedia)
            {
                // The first canonical name that contains the fragment wins, using a case-sensitive
                // match in the device's own list order; for example, A3 matches any name with A3
                // anywhere in it.
                if (acMedia.Contains(acMediaName))
                {
                    return acMedia;
                }
            }

            // An empty string tells GetPlotInfo that no paper was found.
            return string.Empty;
        }

        // 验证文件保存路径
        public static bool ValidPath(string path)
        {
            return false;
        }

        public static int GetPreviewFlag(int index, int total)
        {
            // Plot is always set, so the preview window can always send the sheet to plot.
            var flag = PreviewEngineFlags.Plot;

            // index is zero-based. Example with total 3: index 0 gives Plot|Next, index 1 gives
            // Plot|Previous|Next, index 2 gives Plot|Previous; with total 1, only Plot is set.
            if (index > 0)
            {
                flag |= PreviewEngineFlags.Previous;
            }

            if (index < total - 1)
            {
                flag |= PreviewEngineFlags.Next;
            }

            return (int) flag;
        }
        #region 获取打印信息

        /// <summary>
        /// This extension method reads each selected block reference, keeps those whose block
        /// definition comments mark them as frames, and builds one PrintInfo per frame.
        /// </summary>
        public static List<PrintInfo> GetSheetInfoList(this SelectionSet acSSet, Document acDoc,
            ProgressBar progressBar1)
        {
            List<PrintInfo> PrintInfoL = new List<PrintInfo>();
            // The document lock covers all database reads for the whole scan, since the method is
            // driven from a form with a ProgressBar.
            using (acDoc.LockDocument())
            {


                var acCurDb = acDoc.Database;
                var ed = acDoc.Editor;

                // The frame definitions from acSubFunction.acGetFrameList are matched to blocks by
                // Name further down.
                var frameList = acSubFunction.acGetFrameList();
                // This list caches block names already found not to be frames, so later references
                // to the same block skip the definition lookup.
                var blkNameList = new List<string>();
                // The bar goes from 1 to the selection count, and PerformStep advances it once per
                // selected object.
                progressBar1.Minimum = 1;
                progressBar1.Maximum = acSSet.Count;
                progressBar1.Value = 1;
                //每次进度增加Step=1
                progressBar1.Step = 1;
                using (var trans = acCurDb.TransactionManager.StartTransaction())
                {
                    foreach (SelectedObject so in acSSet)
                    {
                        progressBar1.PerformStep();
                        var acEnt = trans.GetObject(so.ObjectId, OpenMode.ForRead) as Entity;
                        if (acEnt != null)
                        {
                            var acBlkRef = acEnt as BlockReference;
                            string blkName;
                            try
                            {
                                // The catch below names the AutoCAD runtime exception through the
                                // alias declared at the top of the file.
                                blkName = acBlkRef.Name;
                            }
                            catch (Exception ex)
                            {
                                blkName = "";
                            }

                            // Block names already known not to be frames are skipped. Only
                            // rotations within 0.0001 rad of a multiple of 90° pass, so the
                            // frame's extents stay axis-aligned after the transform.
                            if (!blkNameList.Contains(blkName) &&
                                Math.Abs(Math.IEEERemainder(acBlkRef.Rotation, Math.PI / 2)) < 0.0001)
                            {
                                try
                                {
                                    var acBlkTblRec = trans.GetObject(acBlkRef.BlockTableRecord,
                                        OpenMode.ForRead) as BlockTableRecord;
                                    // The block definition's Comments field holds
                                    // semicolon-separated parts: a frame tag, a frame name and a
                                    // scale.
                                    var comments = acBlkTblRec.Comments.Split(';');

                                    // 属于图纸范围的Frame
                                    if (comments[0] == "DYK-franking" || comments[0] == "TZK-franking")
                                    {
                                        var sheet = new PrintInfo();
                                        //TZK-franking类型的图框记录ss.ObjectID
                                        if (comments[0] == "TZK-franking")
                                        {
                                            sheet.ObjectID = acBlkRef.ObjectId;
                                        }

                                        sheet.Name = comments[1];
                                        var frame = new Frame();
                                        // If no entry in frameList has this name, frame stays a
                                        // default-constructed Frame.
                                        for (var i = 0; i < frameList.Count; i++)
                                        {
                                            if (frameList[i].Name == sheet.Name)
                                            {
                                                frame = frameList[i];
                                                break;
                                            }
                                        }


                                        var xScale = Convert.ToDouble(comments[2]);
                                        // The frame's box is built in block space and then moved
                                        // to world space. Example: a 420 x 297 frame with scale 2
                                        // gives (0,0)-(840,594) before the block transform applies
                                        // insertion point, scale and rotation.
                                        var ext3d = new Extents3d(
                                            new Point3d(0, 0, 0),
                                            new Point3d(frame.Width * xScale, frame.Height * xScale, 0));
                                        ext3d.TransformBy(acBlkRef.BlockTransform);
                                        sheet.Extent3d = ext3d;

                                        // A box equal to the default Extents3d counts as unset,
                                        // and its text field is skipped.
                                        if (frame.TuMingBox != new Extents3d())
                                        {
                                            sheet.TuMing = acSubFunction
                                                .GetTuMingInfo(acBlkRef, ed, xScale, frame.TuMingBox).Trim();
                                        }

                                        if (frame.TuHaoBox != new Extents3d())
                                        {
                                            sheet.DrawingNumber = acSubFunction.GetTuMingInfo(acBlkRef, ed, xScale, frame.TuHaoBox)
                                                .Trim();
                                        }

                                        if (frame.ZiXiang1Box != new Extents3d())
                                        {
                                            sheet.ZiXiang1 = acSubFunction
                                                .GetTuMingInfo(acBlkRef, ed, xScale, frame.ZiXiang1Box).Trim();
                                        }

                                        if (frame.ZiXiang2Box != new Extents3d())
                                        {
                                            sheet.ZiXiang2 = acSubFunction
                                                .GetTuMingInfo(acBlkRef, ed, xScale, frame.ZiXiang2Box).Trim();
                                        }


                                        // Each frame reference adds its own sheet, even when
                                        // several references share one block name.
                                        PrintInfoL.Add(sheet);
                                    }
                                    else
                                    {
                                        // Non-frame block names are cached; a block whose lookup
                                        // threw an AutoCAD exception is neither added nor cached.
                                        blkNameList.Add(acBlkRef.Name);
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                    }
                }

                // The bar is hidden once the scan completes, whether or not any frames were found.
                progressBar1.Hide();

                // Sorting uses the default string comparer, so 10 sorts before 2, and OrderBy
                // keeps the selection order among equal drawing numbers.
                PrintInfoL = PrintInfoL.OrderBy(p => p.DrawingNumber).ToList();

                return PrintInfoL;
            }
        }



        #endregion

        #endregion
    }
}
