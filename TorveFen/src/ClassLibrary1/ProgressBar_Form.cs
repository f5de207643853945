/*
 * Finds drawing frames among the block references in the active drawing, inserts a standard frame
 * block over each recognised one that has none yet, and reports the counts in the same small
 * window. When the window is first shown, AutoInsertFrames is queued on the UI thread. It makes
 * two passes: block references whose definition comment marks them as frames are recorded
 * directly, and the others are measured and matched against the frame list. The list of recorded
 * extents (es) is shared by both passes, so the second pass skips a frame whose extents were
 * already recorded. The two buttons close the window, and one of them also queues zoom and print
 * commands.
 */
namespace ClassLibrary1
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.ApplicationServices.Core;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using TorveFen;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

  public  class ProgressBar_Form : Form
    {
        private IContainer components;
        private ProgressBar progressBar1;
        private Label label1;
        private Button button1;
        private Button button2;

        public ProgressBar_Form()
        {
            this.InitializeComponent();
            this.Init();
        }

        public void Init()
        {
            // Minimum and Value start at 1 because the loop counter j is 1 on the first reference,
            // so every Value set in the loop stays between Minimum and the Maximum set to the
            // selection count.
            progressBar1.Minimum = 1;
            progressBar1.Value = 1;
            progressBar1.Step = 1;
        }

        private void ProgressBar_Form_Load(object sender, EventArgs e)
        {
        }

        private void ProgressBar_Form_Shown(object sender, EventArgs e)
        {

            // Pending messages are processed first so the window can paint; BeginInvoke then
            // queues the work so Shown returns before the long loop starts on this same UI thread.
            System.Windows.Forms.Application.DoEvents();
            progressBar1.BeginInvoke(new MethodInvoker(AutoInsertFrames));

        }
        
        private void AutoInsertFrames()
        {
            List<Frame> fs = acSubFunction.acGetFrameList();
            acFramePLinfo PLinfo;
            bool covered = false;
            List<string> notFrameNames = new List<string>();
            List<Extents3d> es = new List<Extents3d>();
            List<BlockReference> nodefs = new List<BlockReference>();
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // The document is locked because the work modifies the drawing from a form event
            // rather than from within a command.
            using (DocumentLock Doclock = doc.LockDocument())
            {
                Database db = doc.Database;
                ObjectId spaceId = db.CurrentSpaceId;
                Editor ed = doc.Editor;
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    trans.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                    TypedValue[] typeValue = new TypedValue[1];
                    typeValue.SetValue(new TypedValue((int)DxfCode.Start, "INSERT"), 0);
                    SelectionFilter sfilter = new SelectionFilter(typeValue);

                    // The "torrero-print" layer is created here or fetched if it exists, made
                    // plottable and given colour 7; its id is passed on when frame blocks are
                    // built and inserted.
                    ObjectId id = LayerTools.AddLayer(db, "torrero-print", false);
                    LayerTools.SetLayerUnplottable(id, false);
                    LayerTools.SetLayerColor(id, 7);

                    PromptSelectionResult PSresult;
                    // Selecting all, filtered to INSERT, picks up every block reference, also those
                    // outside the current view.
                    PSresult = ed.SelectAll(sfilter);
                    if (PSresult.Status == PromptStatus.OK)
                    {

                        SelectionSet ss = PSresult.Value;
                        ObjectIdCollection idc = new ObjectIdCollection(ss.GetObjectIds());
                        // The progress maximum equals the number of selected references, matching
                        // the final value of j.
                        progressBar1.Maximum = ss.Count;
                        int j = 0;
                        foreach (ObjectId id2 in idc)
                        {
                            j++;
                            // The dots toggle every ten references: j = 1..9 gives 1..9 / 10 % 2 =
                            // 0 (no dots), j = 10..19 gives 1 (dots), and j = 20 gives 0 again.
                            label1.Text = "正在努力加载中 " + (j / 10 % 2 == 0 ? "" : "......");
                            progressBar1.Value = j;
                            Entity ent = trans.GetObject(id2, OpenMode.ForRead) as Entity;
                            if (ent is BlockReference)
                            {
                                BlockReference insertblock = ent as BlockReference;
                                // Only references rotated by a whole multiple of 90 degrees pass,
                                // within 0.0001 rad on either side of it.
                                if (Math.Abs(Math.IEEERemainder(insertblock.Rotation, Math.PI / 2)) < 0.0001)
                                {
                                    // The X and Y scale factors must be exactly equal, which later
                                    // allows the X factor alone to serve as the scale. References
                                    // failing this or the rotation test go to neither list and are
                                    // ignored.
                                    if(insertblock.ScaleFactors.X == insertblock.ScaleFactors.Y)
                                    {
                                        BlockTableRecord btr = trans.GetObject(insertblock.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                                        string comment = btr.Comments;
                                        // The definition's comment is read as semicolon-separated
                                        // fields: a marker, a frame name and a scale. An empty
                                        // comment splits to a single empty field, which fails the
                                        // marker test and goes to the second pass.
                                        string[] s = comment.Split(';');
                                        if(s[0]== "DYK-franking" || s[0] == "TZK-franking")
                                        {
                                            // Every entry in fs whose name equals the second field
                                            // is handled, not only the first one found.
                                            for (int i = 0; i < fs.Count; i++)
                                            {
                                                if (fs[i].Name == s[1])
                                                {
                                                    try
                                                    {
                                                        double scale = Convert.ToDouble(s[2]);
                                                        // The frame's box is built in block coordinates from
                                                        // the origin to width and height times the parsed
                                                        // scale, then moved into drawing space. For example,
                                                        // 420 × 297 at scale 2 gives a box from 0,0 to
                                                        // 840,594 before the transform.
                                                        Extents3d es2 = new Extents3d(new Point3d(0, 0, 0), new Point3d(fs[i].Width * scale, fs[i].Height * scale, 0.0));
                                                        es2.TransformBy(insertblock.BlockTransform);
                                                        es.Add(es2);
                                                        fs[i].Count++;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // A scale field that cannot be converted to a
                                                        // number, or is absent, sends the reference to the
                                                        // measuring pass instead.
                                                        nodefs.Add(insertblock);
                                                    }
                                                }
                                            }
                                        }else
                                        {
                                            nodefs.Add(insertblock);
                                        }
                                    }
                                }
                            }
                        }
                        for (int i = 0; i < nodefs.Count; i++)
                        {
                            if (nodefs[i] != null)
                            {
                                BlockReference insertblock = nodefs[i];
                                // notFrameNames holds names already measured and found not to be
                                // frames, so each such definition is examined once. Frame block
                                // names are never added, so every reference to them is checked.
                                if (!notFrameNames.Contains(insertblock.Name))
                                {
                                    BlockTableRecord btr = trans.GetObject(insertblock.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                                    // Unmarked references are judged by the extents of their
                                    // definition's contents, which acGetFramePLinfo compares with
                                    // the frame list to decide whether they form a frame.
                                    Extents3d es2 = acSubFunction.GetExtents3dInBlockReference(btr, trans);
                                    
                                    System.Windows.Forms.Application.DoEvents();
                                    //判断是否为图框
                                    PLinfo = acSubFunction.acGetFramePLinfo(es2, fs);

                                    if (PLinfo.isFrame)
                                    {
                                        // Position and rotation come from the reference; when the
                                        // frame is detected turned sideways, the inserted frame is
                                        // rotated back a quarter turn, e.g. a reference at π/2
                                        // gives an insert rotation of 0.
                                        Point3d position = acSubFunction.acGetposition(insertblock, es2, PLinfo.Rotation);
                                        double scale = insertblock.ScaleFactors.X;
                                        double rotation = insertblock.Rotation;
                                        if (PLinfo.Rotation)
                                        {
                                            rotation -= Math.PI / 2;
                                        }
                                        // The extents are moved into drawing space so they can be
                                        // compared with those recorded in es.
                                        es2.TransformBy(insertblock.CompoundObjectTransform);
                                        // covered ends true only when some recorded extents equal
                                        // es2. Each non-matching entry resets it to false, so a
                                        // match left over from an earlier reference is not reused.
                                        foreach (Extents3d recorded in es)
                                        {
                                            if (acSubFunction.Extents3dEqual(recorded, es2))
                                            {
                                                covered = true;
                                                break;
                                            }
                                            covered = false;
                                        }
                                        // Only frames whose extents match no recorded entry get a
                                        // new block, so a frame placed by the first pass or
                                        // earlier in this pass is not covered twice.
                                        if (!covered)
                                        {
                                            es.Add(es2);
                                            // The block name is derived from the reference scale
                                            // alone, while the definition is built at that scale
                                            // times the scale reported by acGetFramePLinfo.
                                            string NewBlockName = acSubFunction.acGetFrameName(db, scale, fs[PLinfo.Index]);
                                            acSubFunction.acMakeBlockTableRecord(db, NewBlockName, fs[PLinfo.Index], scale * PLinfo.Scale, id);
                                            fs[PLinfo.Index].Count++;
                                            acSubFunction.acInsertFrame(spaceId, trans, position, NewBlockName, rotation, id);
                                        }
                                    }
                                    else
                                    {
                                        notFrameNames.Add(insertblock.Name);
                                    }
                                }
                            }
                        }
                    }
                    trans.Commit();
                    notFrameNames.Clear();//清空notFrameNames
                }
            }
            // n totals both the marked frames counted in the first pass and the frames inserted in
            // the second, and only frame types with a nonzero count are listed.
            string summary = "";
            int n = 0;
            for(int i =0; i < fs.Count; i++)
            {
                if(fs[i].Count > 0)
                {
                    n += fs[i].Count;
                    summary += fs[i].Name + "：" + fs[i].Count.ToString() + "个，";
                }
            }
            progressBar1.Hide();
            // Each entry ends with a full-width comma, so trimming removes the one after the last
            // entry before the closing full stop is added.
            summary = summary.Trim('，');
            label1.Text = "共搜索到" + n.ToString()+ "张图纸，其中：\n" + summary + "。";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            // Each newline acts as Enter, so the queued string runs ZOOM with the Extents option
            // and then torrero_PrintAll after the window has closed.
            doc.SendStringToExecute("ZOOM\nE\ntorrero_PrintAll\n", false, false, false);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and this check avoids
            // disposing it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(22, 43);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(410, 25);
            this.progressBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 10F);
            this.label1.Location = new System.Drawing.Point(22, 25);
            this.label1.MaximumSize = new System.Drawing.Size(400, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(133, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "正在努力加载中……";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(362, 87);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(70, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(286, 87);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(70, 23);
            this.button2.TabIndex = 18;
            this.button2.Text = "全部打印";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // ProgressBar_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(454, 121);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(470, 160);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(470, 160);
            this.Name = "ProgressBar_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "自动识图";
            this.Load += new System.EventHandler(this.ProgressBar_Form_Load);
            this.Shown += new System.EventHandler(this.ProgressBar_Form_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
