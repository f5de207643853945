/*
 * Drives batch printing of the frames found in a selection. On load it fills the device, style and
 * output fields. On first show it turns the selection into sheet records in the shared
 * FormData.acSheetInfos, gives each a safe file name, and lists them checked, with the record kept
 * in each row's Tag. Preview and print take the checked rows in their current list order. Printing
 * writes each sheet, updates the status column, and may merge the PDFs into one file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.PlottingServices;
using ClassLibrary1;
using EntTools;
using FormsTest2;
using MergePlot;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace TorveFen.PlotTools
{
    public partial class acPlotInfoForm : Form
    {
        /// <summary>
        /// Merging is offered only when this device is selected.
        /// </summary>
        private const string pdfDevice = "TORRERO-PDF.pc3";
        //是否默认合并打印
        private bool isMerge;
        //传入的选择集
        private PromptSelectionResult selection;
        //列排序方向，每次单击列标题时翻转
        private bool isSort;

        public acPlotInfoForm(bool isMerge, string title, PromptSelectionResult selection)
        {
            InitializeComponent();
            this.isMerge = isMerge;
            this.selection = selection;
            Text = title;
        }

        /// <summary>
        /// 初始化输出设置
        /// </summary>
        private void acPlotInfoForm_Load(object sender, EventArgs e)
        {
            var devices = PlotSettingsValidator.Current.GetPlotDeviceList();
            // Only these two device files are listed, and only if they are in the plot device
            // list. The device combo may therefore stay empty.
            foreach (var device in new[] { pdfDevice, "TORRERO-DWF.pc3" })
            {
                if (devices.Contains(device)) comboBox_device.Items.Add(device);
            }
            // Color styles are listed before named ones, so index 0 selects the first color style
            // if there is one.
            foreach (var style in acPlotTools.GetColorPlotStyles()) comboBox_style.Items.Add(style);
            foreach (var style in acPlotTools.GetNamedPlotStyles()) comboBox_style.Items.Add(style);
            if (comboBox_device.Items.Count > 0) comboBox_device.SelectedIndex = 0;
            if (comboBox_style.Items.Count > 0) comboBox_style.SelectedIndex = 0;

            //默认输出到图纸所在文件夹，合并文件名为图纸名
            var docName = Application.DocumentManager.MdiActiveDocument.Name;
            textBox_path.Text = Path.GetDirectoryName(docName);
            textBox_name.Text = Path.GetFileNameWithoutExtension(docName);
            checkBox_merge.Checked = isMerge;
        }

        /// <summary>
        /// 读取图纸列表
        /// </summary>
        private void acPlotInfoForm_Shown(object sender, EventArgs e)
        {
            if (selection != null && selection.Status == PromptStatus.OK)
            {
                // The progress bar is passed in so the sheet scan can show its progress.
                FormData.acSheetInfos = selection.Value.GetSheetInfoList(Application.DocumentManager.MdiActiveDocument, progressBar1);
            }
            else
            {
                FormData.acSheetInfos = new List<PrintInfo>();
                progressBar1.Hide();
                MessageBox.Show(this, "没有选择到图框。", "CAD消息");
            }

            for (var i = 0; i < FormData.acSheetInfos.Count; i++)
            {
                var sheet = FormData.acSheetInfos[i];
                //文件名由图号和图名组成，二者皆空时用图幅和序号
                var name = (sheet.DrawingNumber + " " + sheet.TuMing).Trim();
                // If both parts are empty, the second sheet with size "A3" becomes "A3_2".
                // Backslash, slash, colon, asterisk, question mark, quote, angle brackets, pipe,
                // and line breaks or tabs become "_", so the result can be used as a file name.
                sheet.FName = Regex.Replace(name == "" ? sheet.Name + "_" + (i + 1) : name, @"[\\/:*?""<>|\r\n\t]", "_");
                // The column order here matches the headers, and the status column at index 5 is
                // updated later by PlotSheets.
                listView1.Items.Add(new ListViewItem(new[] { sheet.DrawingNumber, (i + 1).ToString(), sheet.TuMing, sheet.Name, sheet.FName, sheet.DaYinZhuangTai })
                {
                    Checked = true,
                    Tag = sheet
                });
            }
        }

        /// <summary>
        /// 单击列标题排序
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // A new comparer is set on each click, which makes the list sort again. The flag
            // passed to it alternates between clicks.
            listView1.ListViewItemSorter = new ListViewItemComparer(e.Column, isSort);
            isSort = !isSort;
        }

        /// <summary>
        /// 双击图纸缩放到其范围
        /// </summary>
        private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var item = listView1.HitTest(e.Location).Item;
            if (item == null) return;
            var sheet = (PrintInfo)item.Tag;
            var doc = Application.DocumentManager.MdiActiveDocument;
            using (doc.LockDocument())
            {
                // Sheets without an entity id are zoomed to their stored extents.
                if (!sheet.ObjectID.IsNull) doc.ZoomObject(sheet.ObjectID);
                else doc.ZoomWindow(sheet.Extent3d.MinPoint, sheet.Extent3d.MaxPoint);
            }
        }

        private void button_browse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = textBox_path.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) textBox_path.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// 预览，按预览窗口的按钮切换上一张、下一张或打印当前图纸
        /// </summary>
        private void button_preview_Click(object sender, EventArgs e)
        {
            var sheets = GetCheckedSheets();
            var i = 0;
            // Next and Previous move the index, and the loop ends once it leaves the list at
            // either end. Any other result ends the preview. Plot prints only the current sheet,
            // never merged. An empty list never enters the loop.
            while (i >= 0 && i < sheets.Count)
            {
                var status = acPlotTools.SinglePlotPreview(sheets[i], comboBox_style.Text, textBox_path.Text + "\\", i, sheets.Count, comboBox_device.Text);
                if (status == PreviewEndPlotStatus.Next) i++;
                else if (status == PreviewEndPlotStatus.Previous) i--;
                else
                {
                    if (status == PreviewEndPlotStatus.Plot) PlotSheets(new List<PrintInfo> { sheets[i] }, false);
                    break;
                }
            }
        }

        private void button_print_Click(object sender, EventArgs e)
        {
            PlotSheets(GetCheckedSheets(), checkBox_merge.Checked && comboBox_device.Text == pdfDevice);
        }

        private void button_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 按列表顺序取勾选的图纸；没有勾选或未设置输出路径时提示并返回空表
        /// </summary>
        private List<PrintInfo> GetCheckedSheets()
        {
            var sheets = new List<PrintInfo>();
            foreach (ListViewItem item in listView1.Items)
            {
                // Rows are read in their on-screen order, so a sorted list changes the print
                // order.
                if (item.Checked) sheets.Add((PrintInfo)item.Tag);
            }
            if (sheets.Count == 0)
            {
                MessageBox.Show(this, "请勾选要打印的图纸。", "CAD消息");
            }
            else if (textBox_path.Text.Trim() == "")
            {
                MessageBox.Show(this, "请设置输出路径。", "CAD消息");
                // The list is cleared so both callers do nothing when no path is set.
                sheets.Clear();
            }
            return sheets;
        }

        /// <summary>
        /// 逐张打印；合并打印时先打印到临时文件夹，再按顺序合并为一个PDF文件
        /// </summary>
        private void PlotSheets(List<PrintInfo> sheets, bool merge)
        {
            if (sheets.Count == 0) return;
            var folder = textBox_path.Text.Trim();
            // A merge prints into a fresh temp folder whose name holds a 32-character hex GUID, so
            // separate runs never share files.
            var plotFolder = merge ? Path.Combine(PathInfo.TempPath, "TORRERO_" + Guid.NewGuid().ToString("N")) : folder;
            var files = new List<string>();
            for (var i = 0; i < sheets.Count; i++)
            {
                acPlotTools.PlotSingleSheet(sheets[i], comboBox_device.Text, comboBox_style.Text, plotFolder, $"{i + 1}/{sheets.Count}", false);
                sheets[i].DaYinZhuangTai = "已打印";
                // The expected PDF path is collected for every sheet, but it is used only when
                // merging, in print order.
                files.Add(plotFolder + "\\" + sheets[i].FName + ".pdf");
            }
            // Statuses are copied from each row's Tag after the loop, so every row reflects its
            // record, including rows printed earlier.
            foreach (ListViewItem item in listView1.Items)
            {
                item.SubItems[5].Text = ((PrintInfo)item.Tag).DaYinZhuangTai;
            }
            if (merge)
            {
                // The merged file goes to the output folder and is named from textBox_name. The
                // temp folder is then deleted.
                PDFTools.MergePDFFile(this, folder + "\\" + textBox_name.Text + ".pdf", files);
                PDFTools.DeleteDirectory(this, plotFolder);
            }
            WebService.Upload(sheets.Count);
            MessageBox.Show(this, $"打印完成，共打印{sheets.Count}张图纸。", "CAD消息");
        }
    }
}
