/*
 * Inserts a reference to one of the drawing's custom frame blocks at a picked point, with a
 * uniform scale. The list is filled on load from the names the helper returns for the active
 * database. The insert click checks the selection and the scale before it hides the form for the
 * point pick.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using TorveFen;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace SmartFrame
{
    public partial class Form_InsertFrame : Form
    {
        public Form_InsertFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 列出图中的自定义图框定义
        /// </summary>
        private void Form_InsertFrame_Load(object sender, EventArgs e)
        {
            listBox_frames.Items.AddRange(acSubFunction.GetCustomFrameNames(Application.DocumentManager.MdiActiveDocument.Database));
        }

        /// <summary>
        /// 插入图框单击响应
        /// </summary>
        private void button_insert_Click(object sender, EventArgs e)
        {
            double scale;
            if (listBox_frames.SelectedItem == null)
            {
                MessageBox.Show(this, "请选择要插入的图框。", "CAD消息");
                return;
            }
            // Rejects text that is not a number and any value at or below zero, such as "0" or
            // "-2".
            if (!double.TryParse(textBox_scale.Text, out scale) || scale <= 0)
            {
                MessageBox.Show(this, "比例必须为正数。", "CAD消息");
                return;
            }
            Hide();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (doc.LockDocument())
            {
                PromptPointResult ppr = doc.Editor.GetPoint("\n指定图框插入点");
                // A cancelled pick shows the form again and adds nothing.
                if (ppr.Status != PromptStatus.OK)
                {
                    //取消拾取则返回窗体
                    Show();
                    return;
                }
                using (Transaction acTrans = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = acTrans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord space = acTrans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    // The selected item is used directly as the block table key.
                    BlockReference br = new BlockReference(ppr.Value, bt[(string)listBox_frames.SelectedItem]);
                    // One factor is used for X, Y and Z, so a scale of 2 doubles the frame in
                    // every direction.
                    br.ScaleFactors = new Scale3d(scale);
                    space.AppendEntity(br);
                    acTrans.AddNewlyCreatedDBObject(br, true);
                    acTrans.Commit();
                }
            }
            // The form closes only after a successful insert.
            Close();
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
