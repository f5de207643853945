using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using FormsTest2;
using TorveFen;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ClassLibrary1.SmartFrame
{
    public partial class ExportCustomFrame_Form : Form
    {
        public ExportCustomFrame_Form()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 列出图中的自定义图框定义，文件名默认为第一个图框名
        /// </summary>
        private void ExportCustomFrame_Form_Load(object sender, EventArgs e)
        {
            checkedListBox_frames.Items.AddRange(acSubFunction.GetCustomFrameNames(Application.DocumentManager.MdiActiveDocument.Database));
            if (checkedListBox_frames.Items.Count > 0)
                textBox_name.Text = (string)checkedListBox_frames.Items[0];
        }

        /// <summary>
        /// 导出单击响应
        /// </summary>
        private void button_export_Click(object sender, EventArgs e)
        {
            string name = textBox_name.Text.Trim();
            if (checkedListBox_frames.CheckedItems.Count == 0)
            {
                MessageBox.Show(this, "请勾选要导出的图框。", "CAD消息");
                return;
            }
            if (name == "")
            {
                MessageBox.Show(this, "请输入导出文件名称。", "CAD消息");
                return;
            }
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            string dxfFile = Path.Combine(PathInfo.TempPath, "torrero_export.dxf");
            using (doc.LockDocument())
            using (Database newDb = new Database(true, true))
            {
                //勾选的图框定义连同实体和XDATA复制到新图
                ObjectIdCollection ids = new ObjectIdCollection();
                using (Transaction acTrans = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = acTrans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    foreach (string frame in checkedListBox_frames.CheckedItems)
                        ids.Add(bt[frame]);
                    acTrans.Commit();
                }
                db.WblockCloneObjects(ids, newDb.BlockTableId, new IdMapping(), DuplicateRecordCloning.Ignore, false);
                newDb.DxfOut(dxfFile, 16, DwgVersion.AC1024);
            }
            //文件 = 标记行 + DXF文本
            List<string> lines = File.ReadAllLines(dxfFile).ToList();
            lines.Insert(0, "torrero_fff");
            Directory.CreateDirectory(FormData.framePath);
            string file = Path.Combine(FormData.framePath, name + ".torrero");
            File.WriteAllLines(file, lines);
            MessageBox.Show(this, "图框已导出到：" + file, "CAD消息");
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
