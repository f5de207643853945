using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ClassLibrary1
{
    /// <summary>
    /// 设置标题区域：记录标准图框中图名、图号及自选项所在区域，保存到Frame.db
    /// </summary>
    public partial class SetTitleAreaForm : Form
    {
        //图框列表（保存时整体写回）
        private Frame frameData = new Frame();
        //当前打印框对应的标准图框
        private Frame frame;
        //图中坐标到图框单位的变换
        private Matrix3d toFrame;
        private Button[] areaButtons;
        private TextBox[] areaTexts;

        public SetTitleAreaForm()
        {
            InitializeComponent();
            areaButtons = new Button[] { button_TuMing, button_TuHao, button_ZiXiang1, button_ZiXiang2 };
            areaTexts = new TextBox[] { textBox_TuMing, textBox_TuHao, textBox_ZiXiang1, textBox_ZiXiang2 };
        }

        /// <summary>
        /// 选择打印框单击响应
        /// </summary>
        private void button_Pick_Click(object sender, EventArgs e)
        {
            Hide();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            using (doc.LockDocument())
            using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
            {
                PromptEntityOptions opt = new PromptEntityOptions("\n选择打印框");
                opt.SetRejectMessage("请选择打印框");
                opt.AddAllowedClass(typeof(BlockReference), true);
                while (true)
                {
                    PromptEntityResult per = ed.GetEntity(opt);
                    if (per.Status != PromptStatus.OK) break;
                    BlockReference br = trans.GetObject(per.ObjectId, OpenMode.ForRead) as BlockReference;
                    if (br != null)
                    {
                        // Print boxes and custom frames carry "tag;frame name;scale" in their definition's Comments.
                        BlockTableRecord btr = trans.GetObject(br.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                        string[] s = btr.Comments.Split(';');
                        Frame found = s.Length > 2 && (s[0] == "DYK-franking" || s[0] == "TZK-franking") ? frameData.Frames.Find(f => f.Name == s[1]) : null;
                        if (found != null)
                        {
                            frame = found;
                            double scale = Convert.ToDouble(s[2]);
                            toFrame = Matrix3d.Scaling(1.0 / scale, Point3d.Origin) * br.BlockTransform.Inverse();
                            label_Frame.Text = "图框：" + frame.Name + "    比例：" + s[2];
                            ShowAreas();
                            break;
                        }
                    }
                    ed.WriteMessage("\n所选对象不是打印框，请重新选择");
                }
                trans.Commit();
            }
            Show();
        }

        /// <summary>
        /// 拾取单击响应：指定区域两角点，换算为图框单位后记入图框
        /// </summary>
        private void button_Area_Click(object sender, EventArgs e)
        {
            if (frame == null)
            {
                MessageBox.Show(this, "请先选择打印框。", "CAD消息");
                return;
            }
            Hide();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            using (doc.LockDocument())
            {
                PromptPointResult p1 = ed.GetPoint("\n指定区域第一个角点");
                PromptPointResult p2 = p1.Status == PromptStatus.OK ? ed.GetCorner("\n指定对角点", p1.Value) : p1;
                if (p2.Status == PromptStatus.OK)
                {
                    Matrix3d m = toFrame * ed.CurrentUserCoordinateSystem;
                    Extents3d box = new Extents3d(p1.Value.TransformBy(m), p1.Value.TransformBy(m));
                    box.AddPoint(p2.Value.TransformBy(m));
                    switch (Array.IndexOf(areaButtons, sender))
                    {
                        case 0: frame.TuMingBox = box; break;
                        case 1: frame.TuHaoBox = box; break;
                        case 2: frame.ZiXiang1Box = box; break;
                        case 3: frame.ZiXiang2Box = box; break;
                    }
                    ShowAreas();
                }
            }
            Show();
        }

        //显示当前图框的各区域
        private void ShowAreas()
        {
            Extents3d[] boxes = { frame.TuMingBox, frame.TuHaoBox, frame.ZiXiang1Box, frame.ZiXiang2Box };
            for (int i = 0; i < boxes.Length; i++)
                areaTexts[i].Text = boxes[i] == new Extents3d() ? "" : boxes[i].ToString();
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            if (frame == null) return;
            frameData.SaveFrames();
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n标题区域已保存");
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
