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
    public partial class ImportCustomFrame_Form : Form
    {
        public ImportCustomFrame_Form()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 列出FrameData中的图框文件
        /// </summary>
        private void ImportCustomFrame_Form_Load(object sender, EventArgs e)
        {
            if (!Directory.Exists(FormData.framePath)) return;
            foreach (string file in Directory.GetFiles(FormData.framePath, "*.torrero"))
                listBox_files.Items.Add(Path.GetFileName(file));
        }

        /// <summary>
        /// 导入单击响应
        /// </summary>
        private void button_import_Click(object sender, EventArgs e)
        {
            if (listBox_files.SelectedItem == null)
            {
                MessageBox.Show(this, "请选择要导入的图框文件。", "CAD消息");
                return;
            }
            string[] lines = File.ReadAllLines(Path.Combine(FormData.framePath, (string)listBox_files.SelectedItem));
            if (lines.Length == 0 || lines[0] != "torrero_fff")
            {
                MessageBox.Show(this, "文件不是自定义图框文件，未导入任何图框。", "CAD消息");
                return;
            }
            //去掉标记行，其余为DXF文本
            string dxfFile = Path.Combine(PathInfo.TempPath, "torrero_import.dxf");
            File.WriteAllLines(dxfFile, lines.Skip(1));
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            ObjectIdCollection ids = new ObjectIdCollection();
            //图中已有同名定义的图框，保留原图框
            List<string> kept = new List<string>();
            using (doc.LockDocument())
            using (Database sideDb = new Database(false, true))
            {
                sideDb.DxfIn(dxfFile, Path.Combine(PathInfo.TempPath, "torrero_import.log"));
                using (Transaction acTrans = db.TransactionManager.StartTransaction())
                using (Transaction sideTrans = sideDb.TransactionManager.StartTransaction())
                {
                    BlockTable bt = acTrans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTable sideBt = sideTrans.GetObject(sideDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                    foreach (string name in acSubFunction.GetCustomFrameNames(sideDb))
                    {
                        if (bt.Has(name)) kept.Add(name);
                        else ids.Add(sideBt[name]);
                    }
                    sideTrans.Commit();
                    acTrans.Commit();
                }
                if (ids.Count > 0)
                    sideDb.WblockCloneObjects(ids, db.BlockTableId, new IdMapping(), DuplicateRecordCloning.Ignore, false);
            }
            string msg = "已导入" + ids.Count + "个自定义图框。";
            if (kept.Count > 0)
                msg += "\n图中已有同名图框，保留原定义：" + string.Join("、", kept);
            MessageBox.Show(this, msg, "CAD消息");
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
