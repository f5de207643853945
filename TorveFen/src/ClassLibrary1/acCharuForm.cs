/*
 * Lets the user pick a standard frame, a scale and an orientation, then inserts a print frame at a
 * picked point. The form hides while the point is picked in the drawing. It then creates or reuses
 * the print layer, builds a block for the frame at that scale, and inserts it in the current space
 * in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using TorveFen;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ClassLibrary1
{
    /// <summary>
    /// 插入打印框：按所选标准图框和比例在指定点插入打印框
    /// </summary>
    public partial class acCharuForm : Form
    {
        //标准图框列表
        private List<Frame> frames = acSubFunction.acGetFrameList();

        public acCharuForm()
        {
            InitializeComponent();
            // Items are added in list order, so a combo index is also an index into frames.
            foreach (Frame frame in frames)
                comboBox_Frame.Items.Add(frame.Name);
            if (comboBox_Frame.Items.Count > 0) comboBox_Frame.SelectedIndex = 0;
        }

        /// <summary>
        /// 插入单击响应
        /// </summary>
        private void button_Insert_Click(object sender, EventArgs e)
        {
            double scale;
            // Rejects text that is not a number and any value of zero or less. For example, "0"
            // and "abc" are refused, while "50" is accepted.
            if (!double.TryParse(textBox_Scale.Text, out scale) || scale <= 0)
            {
                MessageBox.Show(this, "比例须为大于0的数字。", "CAD消息");
                return;
            }
            Frame frame = frames[comboBox_Frame.SelectedIndex];
            //隐藏窗体以便在图中指定插入点
            Hide();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            PromptPointResult ppr = ed.GetPoint("\n指定打印框插入点");
            // If the pick is cancelled, the form comes back unchanged so the user can adjust the
            // settings and try again.
            if (ppr.Status != PromptStatus.OK)
            {
                //取消后重新显示窗体
                Show();
                return;
            }
            // The prompt answers in the current UCS; the frame is placed in world coordinates.
            Point3d position = ppr.Value.TransformBy(ed.CurrentUserCoordinateSystem);
            // The document is locked for the database writes, because the code runs from a form
            // event and not from a command.
            using (doc.LockDocument())
            {
                Database db = doc.Database;
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    //打印框图层：可打印，颜色7
                    ObjectId layerId = LayerTools.AddLayer(db, "torrero-print", false);
                    LayerTools.SetLayerUnplottable(layerId, false);
                    LayerTools.SetLayerColor(layerId, 7);
                    string name = acSubFunction.acGetFrameName(db, scale, frame);
                    acSubFunction.acMakeBlockTableRecord(db, name, frame, scale, layerId);
                    //纵向时旋转90度
                    acSubFunction.acInsertFrame(db.CurrentSpaceId, trans, position, name, radioButton_V.Checked ? Math.PI / 2 : 0.0, layerId);
                    trans.Commit();
                }
            }
            Close();
        }
    }
}
