/*
 * Builds a named block from a frame border picked in the drawing, together with every entity that
 * lies inside the border's extents. The border pick stores the polyline's ObjectId and its matched
 * standard frame info in two fields. The two field lists keep the ObjectIds of picked texts in
 * their item Tags. The create click needs the border to be set, and it reads those Tags to attach
 * XDATA to the matching copies. After a successful create, the originals are erased and replaced
 * by one reference, and the form's selection is reset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using ClassLibrary1;
using EntTools;
using TorveFen;
using FormsTest2;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace SmartFrame
{
    public partial class Form_CreateFrame : Form
    {
        //选择的边框多段线
        private ObjectId borderId = ObjectId.Null;
        //边框匹配的标准图框信息
        private acFramePLinfo plInfo;

        public Form_CreateFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选择边框单击响应
        /// </summary>
        private void button_border_Click(object sender, EventArgs e)
        {
            // The form is hidden so the drawing can take the pick, and it is shown again once the
            // transaction ends.
            Hide();
            bool notFrame = false;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            //非模态窗体，每次拾取都要锁定文档
            using (doc.LockDocument())
            using (Transaction acTrans = doc.Database.TransactionManager.StartTransaction())
            {
                PromptEntityOptions peo = new PromptEntityOptions("\n选择图框边框（闭合多段线）");
                peo.SetRejectMessage("选择的不是多段线，请重新选择");
                peo.AddAllowedClass(typeof(Polyline), true);
                PromptEntityResult per = doc.Editor.GetEntity(peo);
                if (per.Status == PromptStatus.OK)
                {
                    Polyline pl = acTrans.GetObject(per.ObjectId, OpenMode.ForRead) as Polyline;
                    // Matches the polyline against the frame list, passing 0.1 as given; the
                    // result's isFrame flag decides whether the border is accepted.
                    acFramePLinfo info = acSubFunction.acGetFramePLinfo(pl, acSubFunction.acGetFrameList(), 0.1);
                    // An open polyline is rejected even if its size matches. A cancelled pick
                    // leaves notFrame false, so no message appears and any earlier selection
                    // stays.
                    notFrame = !pl.Closed || !info.isFrame;
                    if (!notFrame)
                    {
                        borderId = per.ObjectId;
                        plInfo = info;
                        label_frame.Text = string.Format("标准图框：{0}    比例：{1}", info.Name, info.Scale);
                    }
                }
                acTrans.Commit();
            }
            Show();
            // The message is shown only after Show, so it is owned by the visible form.
            if (notFrame) MessageBox.Show(this, "所选边框不符合任何标准图框的比例。", "CAD消息");
        }

        /// <summary>
        /// 添加图签信息字段
        /// </summary>
        private void button_addLable_Click(object sender, EventArgs e)
        {
            AddField(listView_lable, textBox_lable);
        }

        /// <summary>
        /// 添加签名信息字段
        /// </summary>
        private void button_addRole_Click(object sender, EventArgs e)
        {
            AddField(listView_role, textBox_role);
        }

        /// <summary>
        /// 拾取文字，加入列表（Tag记录文字ID）
        /// </summary>
        private void AddField(ListView listView, TextBox textBox)
        {
            // A blank or whitespace-only field name stops before any pick.
            if (textBox.Text.Trim() == "")
            {
                MessageBox.Show(this, "请先输入字段名称。", "CAD消息");
                return;
            }
            Hide();
            ObjectId id;
            string text = DWGTools.GetText(out id, "选择字段“" + textBox.Text.Trim() + "”的文字");
            Show();
            // A pick that yields ObjectId.Null adds no row, and the typed name is kept.
            if (id == ObjectId.Null) return;
            ListViewItem item = new ListViewItem(new string[] { textBox.Text.Trim(), text });
            // The Tag holds the text's ObjectId, which the create click casts back to key the
            // XDATA.
            item.Tag = id;
            listView.Items.Add(item);
            textBox.Clear();
        }

        /// <summary>
        /// 创建图框单击响应
        /// </summary>
        private void button_create_Click(object sender, EventArgs e)
        {
            string name = textBox_name.Text.Trim();
            if (name == "")
            {
                MessageBox.Show(this, "请输入图框名称。", "CAD消息");
                return;
            }
            if (borderId == ObjectId.Null)
            {
                MessageBox.Show(this, "请先选择图框边框。", "CAD消息");
                return;
            }
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (doc.LockDocument())
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = acTrans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                // Returns before Commit, so the drawing is not changed when the name is already
                // taken.
                if (bt.Has(name))
                {
                    MessageBox.Show(this, "图框名称“" + name + "”已存在，请重新输入。", "CAD消息");
                    return;
                }
                //注册XDATA应用程序名
                RegAppTable rat = acTrans.GetObject(db.RegAppTableId, OpenMode.ForRead) as RegAppTable;
                // The app name has to be registered before XDATA that uses it can be set on the
                // copies.
                if (!rat.Has(FormData.appName))
                {
                    RegAppTableRecord ratr = new RegAppTableRecord();
                    ratr.Name = FormData.appName;
                    rat.UpgradeOpen();
                    rat.Add(ratr);
                    acTrans.AddNewlyCreatedDBObject(ratr, true);
                }
                //字段文字ID与XDATA
                Dictionary<ObjectId, string> xdatas = new Dictionary<ObjectId, string>();
                // Keys are text ObjectIds, so a text picked twice keeps only its last entry, and
                // the role list is written after the label list. Each value is built from the
                // list's Name, the row index and the field name in the first column.
                foreach (ListView listView in new ListView[] { listView_lable, listView_role })
                    for (int i = 0; i < listView.Items.Count; i++)
                        xdatas[(ObjectId)listView.Items[i].Tag] = new TORRERO_xDATA(listView.Name, i, listView.Items[i].Text).ToString();

                //图框定义，基点为边框左下角
                Extents3d ext = (acTrans.GetObject(borderId, OpenMode.ForRead) as Entity).GeometricExtents;
                // This is the vector from the extents' lower-left corner to the origin. For a min
                // point of (1000, 500), copies move by (-1000, -500), which makes that corner the
                // block's base point.
                Matrix3d toOrigin = Matrix3d.Displacement(ext.MinPoint.GetVectorTo(Point3d.Origin));
                BlockTableRecord btr = new BlockTableRecord();
                btr.Name = name;
                btr.Origin = Point3d.Origin;
                // Records the matched frame name and scale in the block's comments after a fixed
                // marker.
                btr.Comments = string.Format("TZK-franking;{0};{1}", plInfo.Name, plInfo.Scale);
                bt.UpgradeOpen();
                bt.Add(btr);
                acTrans.AddNewlyCreatedDBObject(btr, true);

                //边框及其内部的实体移入图框定义，原实体删除
                BlockTableRecord space = acTrans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                // The tolerance is a millionth of the border width. A 420-wide border lets an
                // entity stick out by 0.00042 and still count as inside.
                double tol = (ext.MaxPoint.X - ext.MinPoint.X) * 1e-6;
                List<ObjectId> ids = new List<ObjectId>();
                // Takes a snapshot of the ids before any entity is erased or the new reference is
                // appended.
                foreach (ObjectId id in space) ids.Add(id);
                foreach (ObjectId id in ids)
                {
                    Entity ent = acTrans.GetObject(id, OpenMode.ForRead) as Entity;
                    Extents3d e1 = ent.GeometricExtents;
                    // Only entities whose extents fit within the border's extents plus the
                    // tolerance are moved. The border itself passes, since its extents are equal
                    // to them.
                    if (e1.MinPoint.X < ext.MinPoint.X - tol || e1.MinPoint.Y < ext.MinPoint.Y - tol ||
                        e1.MaxPoint.X > ext.MaxPoint.X + tol || e1.MaxPoint.Y > ext.MaxPoint.Y + tol)
                        continue;
                    Entity copy = ent.Clone() as Entity;
                    copy.TransformBy(toOrigin);
                    if (xdatas.ContainsKey(id))
                        copy.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, FormData.appName),
                            new TypedValue((int)DxfCode.ExtendedDataAsciiString, xdatas[id]));
                    btr.AppendEntity(copy);
                    acTrans.AddNewlyCreatedDBObject(copy, true);
                    ent.UpgradeOpen();
                    ent.Erase();
                }
                //插入一个图框参照代替原实体
                BlockReference br = new BlockReference(ext.MinPoint, btr.ObjectId);
                space.AppendEntity(br);
                acTrans.AddNewlyCreatedDBObject(br, true);
                acTrans.Commit();
            }
            //清空本次选择
            borderId = ObjectId.Null;
            // This runs only after the commit; the name box keeps its text.
            label_frame.Text = "标准图框：(未选择边框)";
            listView_lable.Items.Clear();
            listView_role.Items.Clear();
            MessageBox.Show(this, "自定义图框“" + name + "”创建完成。", "CAD消息");
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
