using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

using ClassLibrary1;
using TorveFen;
using System.Timers;
using FormsTest2;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace SmartFrame
{
    public partial class Form_EditFrame : Form
    {
        //CAD中XDATA注册的应用程序名称：TORRERO_Printer
        private string appName = FormData.appName;

        //传入参数
        //选择集
        private SelectionSet selectionSet = null;
        //选择的图框对象ID
        private ObjectId pickObjectId = ObjectId.Null;

        //程序状态属性
        //程序是否执行
        private bool isProgramExecuting = false;
        //是否获得了图框属性
        private bool isGetFrame = false;
        //图框属性是否进行了改变
        private bool isEdited = false;
        //是否编辑完成
        private bool isComplete = false;

        //--------------
        //记录ListView鼠标右键单击项
        private ListViewItem clickedItem;
        //记录鼠标右键单击的列号
        private int columnIndex;


        //显示内容列表
        SortedList<int, TORRERO_xDATA> list_V_lable = new SortedList<int, TORRERO_xDATA>();
        /// <summary>
        /// Like list_V_lable, maps a field index read from XDATA to the text's ObjectId, field name
        /// and current content. GetFrameXdata fills both lists, ListViewRefresh shows them,
        /// EditListViewItem changes their Content in memory, and only the edit buttons write that
        /// content into the drawing.
        /// </summary>
        SortedList<int, TORRERO_xDATA> list_V_role = new SortedList<int, TORRERO_xDATA>();

        /// <summary>
        /// Keeps the given selection set in selectionSet. The pick, edit and rename handlers below
        /// find their frames on their own, from a prompt or from the current space.
        /// </summary>
        public Form_EditFrame(SelectionSet acSSet)
        {
            InitializeComponent();
            selectionSet = acSSet;
        }

        /// <summary>
        /// Leaves selectionSet null and pickObjectId at Null; isGetFrame starts false, so every
        /// edit and rename button refuses to run until a frame has been picked.
        /// </summary>
        public Form_EditFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            //加载配置信息
            FormData.configInfo = acSubFunction.GetConfigInfo();
            // The prefix and suffix boxes start from the loaded configuration, and SaveConfigInfo
            // stores whatever they hold when the form closes.
            textBox_Prefix.Text = FormData.configInfo.Frame_Prefix;
            textBox_Suffix.Text = FormData.configInfo.Frame_Suffix;

            //初始化消息面板
            label1.Parent = this;
            // label1 is the large red busy message; it stays hidden until a write starts or the
            // closing regeneration begins.
            label1.Visible = false;

            //初始化列表
            listView_lable.Items.Clear();
            // The sample rows set up in the designer are thrown away, so rows appear only after a
            // frame is picked and ListViewRefresh runs.
            listView_role.Items.Clear();

            //鼠标双击单击事件
            listView_lable.MouseDoubleClick += new MouseEventHandler(ListView_MouseDoubleClick);
            // Both list views share one double-click handler, which tells them apart by sender and
            // later by the list view's Name.
            listView_role.MouseDoubleClick += new MouseEventHandler(ListView_MouseDoubleClick);

            //编辑完成后修改图形界面
            FormClosed += Form_EditFrame_FormClosed;

            // Hidden until InitProgressBar moves it over the button that started a write.
            progressBar1.Visible = false;
        }

        /// <summary>
        /// 关闭窗体的时候
        /// </summary>
        private void Form_EditFrame_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close, however the form was closed; the prefix and suffix are saved
            // first, and CADRegen only acts when an edit has been written.
            SaveConfigInfo();
            CADRegen();
        }

        /// <summary>
        /// 鼠标双击ListView项
        /// </summary>
        private void ListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A right-button double-click never starts editing.
            if (e.Button == MouseButtons.Right) return;
            ListView listViewCurrent = (ListView)sender;
            ListViewHitTestInfo hitTestInfo = listViewCurrent.HitTest(e.Location);
            // A double-click below the last row hits no item.
            if (hitTestInfo.Item == null) return;

            //获取编辑项
            clickedItem = hitTestInfo.Item;
            clickedItem.Focused = true;
            // Column 0 is the field name and column 1 the content; any other result, such as -1
            // when no subitem is reported, falls through both checks and nothing happens.
            columnIndex = hitTestInfo.Item.SubItems.IndexOf(hitTestInfo.SubItem);
            if (columnIndex == 0) return;//姓名不可以修改
            if (columnIndex == 1)
            {
                //内容栏可以修改
                //为编辑添加消息处理
                textBox_listviewin.LostFocus += new EventHandler(TextBox_listviewin_LostFocus);
                // Pressing Enter, leaving the box, or clicking the bare form surface all commit
                // the edit. Whichever fires first calls EditListViewItem, which unhooks all three,
                // so each edit is committed once.
                textBox_listviewin.KeyDown += new KeyEventHandler(TextBox_listviewin_KeyDown);
                //添加点击功能
                MouseClick += Form_EditFrame_MouseClick;

                string str = clickedItem.SubItems[columnIndex].Text;
                listViewCurrent.SelectedItems.Clear();
                Point hisPoint = listViewCurrent.AutoScrollOffset;
                Point locationItem = new Point(clickedItem.SubItems[columnIndex].Bounds.Location.X, clickedItem.SubItems[columnIndex].Bounds.Location.Y - 3);
                // Making the list view the box's parent lets the cell bounds, given in list-view
                // coordinates, be used directly; the box takes the cell's size and font and sits 3
                // pixels above the cell's top.
                textBox_listviewin.Parent = listViewCurrent;
                textBox_listviewin.Bounds = clickedItem.SubItems[columnIndex].Bounds;
                textBox_listviewin.Location = locationItem;
                textBox_listviewin.Font = clickedItem.SubItems[columnIndex].Font;
                textBox_listviewin.Size = clickedItem.SubItems[columnIndex].Bounds.Size;
                textBox_listviewin.Text = str;
                textBox_listviewin.Visible = true;
                // The whole text is selected, so typing replaces the old content.
                textBox_listviewin.SelectAll();
                textBox_listviewin.Focus();
            }
        }

        /// <summary>
        /// 在窗口内有效点击的时
        /// 结束修改输入框
        /// </summary>
        private void Form_EditFrame_MouseClick(object sender, MouseEventArgs e)
        {
            // Form.MouseClick is raised only for clicks on the form's own client area, not on
            // child controls, so clicking another control commits through LostFocus instead.
            EditListViewItem();
        }

        /// <summary>
        /// 在输入框内输入
        /// </summary>
        private void TextBox_listviewin_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Enter key commits; every other key just edits the text in the box.
            if (e.KeyCode == Keys.Return)
            {
                EditListViewItem();
            }
        }
        /// <summary>
        /// 输入框失去焦点
        /// </summary>
        private void TextBox_listviewin_LostFocus(object sender, EventArgs e)
        {
            //文本框离开时，同样更新listview
            EditListViewItem();
        }

        /// <summary>
        /// 编辑ListView项目
        /// </summary>
        private void EditListViewItem()
        {
            //清除编辑框加载函数
            textBox_listviewin.LostFocus -= new EventHandler(TextBox_listviewin_LostFocus);
            // The three commit handlers are removed before anything else, so a LostFocus raised
            // when the box is removed and hidden below cannot run this method a second time.
            textBox_listviewin.KeyDown -= new KeyEventHandler(TextBox_listviewin_KeyDown);
            MouseClick -= Form_EditFrame_MouseClick;
            //get selected row and item
            clickedItem.SubItems[columnIndex].Text = textBox_listviewin.Text;
            //自动改变列宽度
            for (int i = 0; i < clickedItem.ListView.Columns.Count; i++)
                clickedItem.ListView.Columns[i].Width = -2;
            //更新数据列表
            switch (clickedItem.ListView.Name)
            {
                // clickedItem.Index is used as the key into the sorted list, so row n has to hold
                // the field whose index is n, the same match ListViewRefresh builds.
                case "listView_lable":
                    // The assignment changes the stored object in place, which compiles only
                    // because TORRERO_xDATA is a reference type. Nothing reaches the drawing until
                    // an edit button writes the lists.
                    list_V_lable[clickedItem.Index].Content = textBox_listviewin.Text;

                    break;
                case "listView_role":
                    list_V_role[clickedItem.Index].Content = textBox_listviewin.Text;
                    break;
            }
            //最后清理
            textBox_listviewin.Parent.Controls.Remove(textBox_listviewin);
            // Once removed, the box has no parent; the next double-click gives it the clicked list
            // view as parent again.
            textBox_listviewin.Visible = false;
        }

        /// <summary>
        /// form完成加载的时候
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            // Forces an immediate full repaint once the form is first shown.
            Refresh();
        }

        /// <summary>
        /// 取消会关闭窗体
        /// </summary>
        private void button_cancel_Click(object sender, EventArgs e)
        {
            // Ignored while a pick or write is running, so this button cannot close the dialog in
            // the middle of a transaction.
            if (isProgramExecuting) return;
            if (isEdited)
            {
                // The busy message and the disabled form stay in place while Close runs the
                // FormClosed handler and its regeneration.
                label1.Text = "正在更新CAD数据库……";
                label1.Visible = true;
                this.Enabled = false;
            }
            isComplete = true;
            // Close raises FormClosed, which saves the prefix and suffix and then calls CADRegen.
            Close();
        }

        /// <summary>
        /// CAD重新生成
        /// </summary>
        private void CADRegen()
        {
            // Regenerates only after an edit button has finished a write; renaming does not set
            // isEdited.
            if (isEdited)
            {
                label1.Text = "正在更新CAD数据库……";
                label1.Visible = true;
                this.Enabled = false;
                // Regen on the active document's editor redraws the drawing, so text changed
                // inside block definitions shows up in every reference to them.
                Document doc = Application.DocumentManager.MdiActiveDocument;

                //CAD重新生成
                doc.Editor.Regen();
            }
        }


        /// <summary>
        /// 绘制列表头
        /// </summary>
        private void listView1_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            //绘制双选框
            if (e.ColumnIndex == 0)
            {
                // Column 0's header is drawn as its background plus a check box placed 4 pixels in
                // from the top-left corner; every other column keeps default drawing.
                e.DrawBackground();
                // The checked state comes from the header's Tag. Convert.ToBoolean turns null into
                // false and the strings True or False into their value, while a Tag it cannot
                // convert throws and leaves the default true.
                bool ischecked = true ;
                try
                {
                    ischecked = Convert.ToBoolean(e.Header.Tag);
                }
                catch (Exception) { }
                CheckBoxRenderer.DrawCheckBox(e.Graphics,
                    new System.Drawing.Point(e.Bounds.Left + 4, e.Bounds.Top + 4),
                    ischecked? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal:
                    System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            }
            else
            {
                //绘制缺省表头
                e.DrawDefault = true;
            }

        }

        /// <summary>
        /// 初始化进度条
        /// </summary>
        /// <param name="maximum"></param>
        private void InitProgressBar(int maximum)
        {
            // This overload counts from 1 and brings the bar in front of the other controls, while
            // the enumerator overload counts from 0.
            progressBar1.Maximum = maximum;
            progressBar1.Step = 1;
            progressBar1.Minimum = 1;
            progressBar1.Value = 1;
            progressBar1.BringToFront();
            progressBar1.BackColor = Color.Transparent;
            progressBar1.Visible = true;
        }
        /// <summary>
        /// Counts the entries with one pass of MoveNext starting from 1, so Maximum is the entry
        /// count plus one; for 5 entities the bar runs from 0 to 6.
        /// </summary>
        private void InitProgressBar(BlockTableRecordEnumerator enumerator, Point location)
        {
            //预设进度条长度,不同计数器竟然不同,本来只能用enumerator计数
            int maximum = 1;
            while (enumerator.MoveNext())
            {
                maximum++;
            }
            // Reset rewinds the enumerator, so the caller's own MoveNext loop still starts at the
            // first entry; without it that loop would find nothing left.
            enumerator.Reset();
            // The caller passes the location of the button that started the write, so the bar
            // covers that button while it runs.
            progressBar1.Location = location;
            progressBar1.Maximum = maximum;
            progressBar1.Step = 1;
            progressBar1.Minimum = 0;
            progressBar1.Value = 0;
            progressBar1.Visible = true;
        }

        /// <summary>
        /// 更新进度条
        /// </summary>
        private void UpdateProgressBarValue(int value)
        {
            // Called from another thread, the control must be updated through Invoke.
            if (progressBar1.InvokeRequired)
            {
                progressBar1.Invoke(new Action(() =>
                {
                    // Invoke waits until the UI thread has set the value.
                    progressBar1.Value = value;
                }));
            }
            else
            {
                // The value has to lie between Minimum and Maximum; button_editAll_Click passes 0
                // to n−1 for n entities, against a Maximum of n+1.
                progressBar1.Value = value;
            }
        }

        /// <summary>
        /// 修改全部图框单击响应
        /// </summary>
        private void button_editAll_Click(object sender, EventArgs e)
        {

            // Writing to all frames needs a picked frame, because the new contents come from the
            // picked frame's lists.
            if (isProgramExecuting) return;
            if (!isGetFrame)
            {
                MessageBox.Show(this, "需先拾取图框再操作。", "CAD消息");
                return;
            }
            //标记程序进入执行模式
            isProgramExecuting = true;
            //禁用退出按钮
            button_cancel.Enabled = false;

            // The busy message stays visible for the whole write and is hidden again once the
            // transaction has ended.
            label1.Text = "正在写入数据……";
            label1.Visible = true;
            //开始写入数据
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // Holds the names of block references already handled; every later reference with the
            // same name is skipped, whether or not its block turned out to be a frame.
            List<string> heimingdan = new List<string>();
            using (doc.LockDocument())
            {
                Editor ed = doc.Editor;
                Database acCurDb = doc.Database;
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // CurrentSpaceId is the block table record of the active space, so only
                    // references placed directly there are visited; frames in other layouts or
                    // nested inside other blocks are not reached.
                    BlockTableRecord acBlkTbl = acTrans.GetObject(acCurDb.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord;

                    BlockTableRecordEnumerator blockTableRecordsEnumerator = acBlkTbl.GetEnumerator();
                    //初始化进度条
                    InitProgressBar(blockTableRecordsEnumerator, new Point(340, 300));

                    //执行任务，不使用异步任务，数据库对象只能在主线程中访问
                    {
                        // num starts at 0 and is shown on the bar before each entity is processed.
                        int num = 0;
                        while (blockTableRecordsEnumerator.MoveNext())
                        {
                            UpdateProgressBarValue(num++);

                            // Every entity in the space is opened read-only just to test its type;
                            // only block references go further.
                            DBObject obj = (DBObject)acTrans.GetObject(blockTableRecordsEnumerator.Current, OpenMode.ForRead);
                            if (obj is BlockReference)
                            {
                                //CAD获取图块实例
                                BlockReference blockReference = obj as BlockReference;
                                //判断块参照了图框是否已经遍历
                                if (!heimingdan.Contains(blockReference.Name))
                                {
                                    // The definition counts as a frame when the text before the
                                    // first ';' of its Comments is exactly TZK-franking, so a
                                    // definition with empty Comments never matches.
                                    BlockTableRecord bltrcd = acTrans.GetObject(blockReference.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                                    //判断本块是不是图框
                                    if (bltrcd.Comments.Split(';')[0] == "TZK-franking")
                                    {
                                        //如果是图框，则调用图框写入函数
                                        //获取现有图框的信息
                                        UpdateAllFrame(bltrcd, acTrans);
                                    }
                                    //最后将这个图块记入黑名单，就算本不是图框也记入
                                    heimingdan.Add(blockReference.Name);
                                }
                            }

                        }
                    }

                    // One commit covers the writes into every frame definition; if anything throws
                    // first, disposing the transaction without a commit discards them all.
                    acTrans.Commit();
                }
                progressBar1.Visible = false;
            }
            //标记程序退出执行模式
            //解锁退出按钮
            isProgramExecuting = false;
            button_cancel.Enabled = true;
            label1.Visible = false;
            //标记编辑成功，写入数据到CAD
            isEdited = true;
            // The drawing does not regenerate yet; because isEdited is now set, that happens when
            // the dialog closes.
            MessageBox.Show(this, "数据写入完成。", "CAD消息");
        }
        /// <summary>
        /// 更新ListView
        /// </summary>
        private void ListViewRefresh(ListView listView, SortedList<int, TORRERO_xDATA> list)
        {
            // BeginUpdate and EndUpdate keep the list view from repainting while all rows are
            // rebuilt.
            listView.BeginUpdate();
            //1.清空ListView项目
            listView.Items.Clear();
            //生成listView列表
            for (int i = 0; i < list.Count; i++)
            {
                // list[i] looks up key i, not the i-th entry, so the field indices stored in XDATA
                // must run from 0 to Count−1 with no gaps; row i then shows field i, the match
                // EditListViewItem relies on.
                ListViewItem item = new ListViewItem(new string[] { list[i].Name, list[i].Content });
                // Odd-numbered rows (the second, fourth and so on) take the form's background
                // colour, which stripes the list.
                if (i % 2 != 0)
                    item.BackColor = this.BackColor;// 设置奇数行的背景色为窗体背景色
                listView.Items.Add(item);
            }
            //自动改变列宽度
            for (int i = 0; i < listView.Columns.Count; i++)
                listView.Columns[i].Width = -2;
            listView.EndUpdate();
        }

        /// <summary>
        /// 提取图框属性单击响应
        /// </summary>
        private void button_pickup_Click(object sender, EventArgs e)
        {
            // Ignored while another handler is running; the flag is cleared in finally, after the
            // form is shown again.
            if (isProgramExecuting) return;
            //图框属性提取相应逻辑
            isProgramExecuting = true;
            // The dialog hides so the user can pick in the drawing, and finally always shows it
            // again.
            Hide();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            try
            {
                using (doc.LockDocument())
                {
                    Editor ed = doc.Editor;
                    Database acCurDb = doc.Database;
                    using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                    {
                        //获取图框
                        while (true)
                        {
                            //从CAD选择图框并获取XDATA信息
                            PromptEntityOptions prEntOptions = new PromptEntityOptions("\n选择需要编辑的图框");
                            prEntOptions.SetRejectMessage("请重新选择图框");
                            // With the second argument true, only objects of exactly the
                            // BlockReference class can be picked, not classes derived from it;
                            // anything else is refused with the reject message.
                            prEntOptions.AddAllowedClass(typeof(BlockReference), true);
                            // A pick gives status OK; pressing Escape or an empty pick gives
                            // another status, which ends the loop without touching isGetFrame or
                            // the lists.
                            PromptEntityResult prEntResult = ed.GetEntity(prEntOptions);
                            //先判断是否鼠标选择物体
                            if (prEntResult.Status == PromptStatus.OK)
                            {
                                Entity entity = acTrans.GetObject(prEntResult.ObjectId, OpenMode.ForRead) as Entity;
                                if (entity is BlockReference)
                                {
                                    //判断是否是块参照且为程序指定图框
                                    BlockReference blockReference = entity as BlockReference;
                                    // A block reference whose definition is not a frame keeps the
                                    // loop going, so the prompt repeats until a frame is picked or
                                    // the prompt is cancelled.
                                    BlockTableRecord acBltrcd = acTrans.GetObject(blockReference.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                                    // pickObjectId holds the block definition, not the picked
                                    // reference, so later edits and renames change the definition
                                    // that all its references share.
                                    if (acBltrcd.Comments.Split(';')[0] == "TZK-franking")
                                    {
                                        //记录编辑框ID
                                        pickObjectId = acBltrcd.ObjectId;
                                        //编辑框参照块名称
                                        label_name.Text = "当前图框参照块名称：" + acBltrcd.Name;
                                        //获取图框属性信息
                                        isGetFrame = GetFrameXdata(acBltrcd, acTrans, ed);
                                        //获取完成立刻退出无限循环
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Leaving here keeps the previous frame's id, lists and isGetFrame
                                // as they were.
                                break;
                            }
                        }
                        //关闭当前事务状态
                        //注意这条语句执行后所有之前打开的数据对象句柄都会失效，也就无法正常访问
                        acTrans.Commit();
                    }
                }
                // Runs after cancelled prompts too, and then shows whatever the lists already
                // held.
                ListViewRefresh(listView_role, list_V_role);
                ListViewRefresh(listView_lable, list_V_lable);
            }
            catch (System.Exception ex)
            {
                // Frame data that cannot be read, such as a field index used twice, is reported
                // and leaves no frame picked.
                isGetFrame = false;
                // GetFrameXdata may already have cleared or partly filled the lists when this
                // runs, and the list views are not refreshed here.
                MessageBox.Show(this, ex.Message, "CAD消息");
            }
            finally
            {
                Show();
                isProgramExecuting = false;
            }
        }

        /// <summary>
        /// 获取图框XDATA数据
        /// </summary>
        private bool GetFrameXdata(Autodesk.AutoCAD.DatabaseServices.BlockTableRecord acBltrcd, Transaction acTrans, Editor acEd)
        {
            //先清空
            list_V_lable.Clear();
            // Both lists are emptied first, so a new pick replaces the previous frame's fields
            // instead of adding to them.
            list_V_role.Clear();
            //获取图框里的实体对象指针列表
            BlockTableRecordEnumerator bltrcdEn = acBltrcd.GetEnumerator();

            //临时结果集
            ResultBuffer tempdata = new ResultBuffer();
            //枚举迭代读取图框
            while (bltrcdEn.MoveNext())
            {
                //获取实体对象
                Entity entity = acTrans.GetObject(bltrcdEn.Current, OpenMode.ForRead) as Entity;
                // Only DBText and MText entities are read; other entities in the definition are
                // skipped.
                if (entity is DBText)
                {
                    //判断为单行文本框
                    //获取编辑框
                    DBText dBText = entity as DBText;
                    //筛选XDATA信息
                    tempdata = dBText.GetXDataForApplication(appName);
                    // Entities with no XDATA under appName give null and are skipped.
                    if (tempdata == null) continue;
                    //获取XDATA内的指针
                    ResultBufferEnumerator tempEn = tempdata.GetEnumerator();
                    while (tempEn.MoveNext())
                    {
                        // The buffer is read in pairs: an entry equal to appName, then a string of
                        // the form list;index;name, for example listView_role;2;name, which adds
                        // key 2 to the role list. The loop stops at the first leading entry that
                        // is not appName.
                        TypedValue value = tempEn.Current;
                        //判断是否是指定编译程序XDATA
                        if (value.Value.ToString() != appName) break;
                        //获取编译程序XDATA的下一个指针
                        tempEn.MoveNext();
                        //编译程序变量传递
                        value = tempEn.Current;
                        //分割内容
                        string[] v_strings = value.Value.ToString().Split(';');
                        //转换为程序格式
                        //信息加入内容信息列表
                        if (v_strings[0] == "listView_lable")
                        {
                            // The string needs at least three fields. Convert.ToInt16 limits the
                            // index to −32768 to 32767 and throws on text that is not a number,
                            // and Add throws if another text already used the same index in this
                            // list; all of these errors reach the catch in button_pickup_Click.
                            int index = Convert.ToInt16(v_strings[1]);
                            string name = v_strings[2];
                            // The entry keeps the text's current string together with its
                            // ObjectId, which button_editOne_Click later matches against the
                            // definition's entities.
                            string text = dBText.TextString;
                            list_V_lable.Add(index, new TORRERO_xDATA(dBText.ObjectId, name, text));

                        }
                        //信息加入角色信息列表
                        if (v_strings[0] == "listView_role")
                        {
                            int index = Convert.ToInt16(v_strings[1]);
                            string name = v_strings[2];
                            string text = dBText.TextString;
                            list_V_role.Add(index, new TORRERO_xDATA(dBText.ObjectId, name, text));
                        }
                    }
                }

                // MText goes through the same steps, reading Contents instead of TextString.
                if (entity is MText)
                {
                    //判断为多行文本框
                    //获取编辑框
                    MText mText = entity as MText;
                    //筛选XDATA信息
                    tempdata = mText.GetXDataForApplication(appName);
                    if (tempdata == null) continue;
                    //获取XDATA内的指针
                    ResultBufferEnumerator tempEn = tempdata.GetEnumerator();
                    while (tempEn.MoveNext())
                    {
                        TypedValue value = tempEn.Current;
                        //判断是否是指定编译程序XDATA
                        if (value.Value.ToString() != appName) break;
                        //获取编译程序XDATA的下一个指针
                        tempEn.MoveNext();
                        //编译程序变量传递
                        value = tempEn.Current;
                        //分割内容
                        string[] v_strings = value.Value.ToString().Split(';');
                        //转换为程序格式
                        //信息加入内容信息列表
                        if (v_strings[0] == "listView_lable")
                        {
                            int index = Convert.ToInt16(v_strings[1]);
                            string name = v_strings[2];
                            string text = mText.Contents;
                            list_V_lable.Add(index, new TORRERO_xDATA(mText.ObjectId, name, text));

                        }
                        //信息加入角色信息列表
                        if (v_strings[0] == "listView_role")
                        {
                            int index = Convert.ToInt16(v_strings[1]);
                            string name = v_strings[2];
                            string text = mText.Contents;
                            list_V_role.Add(index, new TORRERO_xDATA(mText.ObjectId, name, text));
                        }
                    }
                }
            }
            // Returns true whenever it finishes, even for a frame with no tagged texts and so both
            // lists empty; failures come back as exceptions, never as false.
            return true;
        }

        /// <summary>
        /// 修改当前图框响应函数
        /// </summary>
        private void button_editOne_Click(object sender, EventArgs e)
        {
            // Ignored while another handler runs, and refused with a message until a frame has
            // been picked.
            if (isProgramExecuting) return;
            if (!isGetFrame)
            {
                MessageBox.Show(this, "需先拾取图框再操作。", "CAD消息");
                return;
            }
            //标记程序进入执行模式
            isProgramExecuting = true;
            //禁用退出按钮
            button_cancel.Enabled = false;

            label1.Text = "正在写入数据……";
            label1.Visible = true;
            //开始写入数据
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (doc.LockDocument())
            {
                Editor ed = doc.Editor;
                Database acCurDb = doc.Database;
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    //获取编辑图框的块表
                    BlockTableRecord bltrcd = acTrans.GetObject(pickObjectId, OpenMode.ForWrite) as BlockTableRecord;
                    // The picked definition was opened for write just above, and each of its
                    // entities is visited once in the loop below.
                    BlockTableRecordEnumerator bltrcdEn = bltrcd.GetEnumerator();
                    //初始化进度条
                    InitProgressBar(bltrcdEn, new Point(420, 271));

                    //执行任务，不使用异步任务，避免BlockTableRecordEnumerator异常
                    while (bltrcdEn.MoveNext())
                    {
                        // PerformStep adds 1 for each entity, so the bar, which starts at 0 with a
                        // Maximum of the count plus one, ends one step short of full.
                        progressBar1.PerformStep();
                        // Entities are matched by ObjectId, so only the texts read from this
                        // definition at pick time are written, and each one takes the first list
                        // entry with its id.
                        for (int i = 0; i < list_V_lable.Values.Count; i++)
                        {
                            if (list_V_lable.Values[i].ObjectId == bltrcdEn.Current)
                            {
                                //lable内容匹配
                                Entity entity = acTrans.GetObject(bltrcdEn.Current, OpenMode.ForWrite) as Entity;
                                if (entity is DBText)
                                {
                                    DBText text = entity as DBText;
                                    text.TextString = list_V_lable.Values[i].Content;
                                    text.DowngradeOpen();
                                    break;
                                }
                                if (entity is MText)
                                {
                                    MText text = entity as MText;
                                    text.Contents = list_V_lable.Values[i].Content;
                                    text.DowngradeOpen();
                                    break;
                                }
                            }
                        }
                        //修改文本内容
                        for (int i = 0; i < list_V_role.Values.Count; i++)
                        {
                            // The role list is scanned after the label list, so an entity found in
                            // both is written twice and ends up with the role content.
                            if (list_V_role.Values[i].ObjectId == bltrcdEn.Current)
                            {
                                //role内容匹配
                                Entity entity = acTrans.GetObject(bltrcdEn.Current, OpenMode.ForWrite) as Entity;
                                if (entity is DBText)
                                {
                                    DBText text = entity as DBText;
                                    text.TextString = list_V_role.Values[i].Content;
                                    text.DowngradeOpen();
                                    break;
                                }
                                if (entity is MText)
                                {
                                    MText text = entity as MText;
                                    text.Contents = list_V_role.Values[i].Content;
                                    text.DowngradeOpen();
                                    break;
                                }
                            }
                        }
                    }
                    // The changes are in the definition, so every reference to it shows them after
                    // the regeneration that runs when the dialog closes.
                    acTrans.Commit();
                }
                progressBar1.Visible = false;
            }

            //标记程序退出执行模式
            //解锁退出按钮
            isProgramExecuting = false;
            button_cancel.Enabled = true;
            label1.Visible = false;
            //标记编辑成功，写入数据到CAD
            isEdited = true;
            MessageBox.Show(this, "数据写入完成。", "CAD消息");
        }
        /// <summary>
        /// 更新图框
        /// </summary>
        private void UpdateOneFrame(BlockTableRecord blockTableRecord, Transaction acTrans)
        {

            //获取编辑图框的块表
            //获取图框里的实体对象指针列表
            BlockTableRecordEnumerator bltrcdEn = blockTableRecord.GetEnumerator();
            //初始化进度条
            InitProgressBar(bltrcdEn, new Point(420, 271));

            //执行任务，不使用异步任务，避免BlockTableRecordEnumerator异常
            while (bltrcdEn.MoveNext())
            {
                // Follows the same ObjectId matching as button_editOne_Click, but on the
                // definition and transaction the caller passes; the caller has to commit, and
                // texts opened for write here stay in write mode until then.
                for (int i = 0; i < list_V_lable.Values.Count; i++)
                {
                    if (list_V_lable.Values[i].ObjectId == bltrcdEn.Current)
                    {
                        //lable内容匹配
                        Entity entity = acTrans.GetObject(bltrcdEn.Current, OpenMode.ForWrite) as Entity;
                        if (entity is DBText)
                        {
                            DBText text = entity as DBText;
                            text.TextString = list_V_lable.Values[i].Content;
                            break;
                        }
                        if (entity is MText)
                        {
                            MText text = entity as MText;
                            text.Contents = list_V_lable.Values[i].Content;
                            break;
                        }
                    }
                }
                //修改文本内容
                for (int i = 0; i < list_V_role.Values.Count; i++)
                {
                    if (list_V_role.Values[i].ObjectId == bltrcdEn.Current)
                    {
                        //role内容匹配
                        Entity entity = acTrans.GetObject(bltrcdEn.Current, OpenMode.ForWrite) as Entity;
                        if (entity is DBText)
                        {
                            DBText text = entity as DBText;
                            text.TextString = list_V_role.Values[i].Content;
                            break;
                        }
                        if (entity is MText)
                        {
                            MText text = entity as MText;
                            text.Contents = list_V_role.Values[i].Content;
                            break;
                        }
                    }
                }

            }

        }
        /// <summary>
        /// 更新全部图框
        /// </summary>
        private void UpdateAllFrame(BlockTableRecord blockTableRecord, Transaction acTrans)
        {
            //获取图框里的实体对象指针列表
            BlockTableRecordEnumerator bltrcdEn = blockTableRecord.GetEnumerator();
            //临时结果集
            ResultBuffer tempdata = new ResultBuffer();
            //枚举迭代读取图框
            while (bltrcdEn.MoveNext())
            {
                // Every entity is opened read-only; only the texts that receive a new value are
                // switched to write.
                Entity entity = acTrans.GetObject(bltrcdEn.Current, OpenMode.ForRead) as Entity;
                if (entity is DBText || entity is MText)
                {
                    // Calling GetXDataForApplication on Entity covers DBText and MText with one
                    // path.
                    tempdata = entity.GetXDataForApplication(appName);
                    if (tempdata == null) continue;
                    //获取XDATA内的指针
                    ResultBufferEnumerator tempEn = tempdata.GetEnumerator();
                    while (tempEn.MoveNext())
                    {
                        // The XDATA is read in the same appName-then-string pairs as in
                        // GetFrameXdata, and the loop stops at the first leading entry that is not
                        // appName.
                        TypedValue value = tempEn.Current;
                        //判断是否是指定编译程序XDATA
                        if (value.Value.ToString() != appName) break;
                        //获取编译程序XDATA的下一个指针
                        tempEn.MoveNext();
                        //编译程序变量传递
                        value = tempEn.Current;
                        //分割内容
                        string[] v_strings = value.Value.ToString().Split(';');
                        //转换为程序格式
                        //修改内容信息
                        if (v_strings[0] == "listView_lable")
                        {
                            int index1 = Convert.ToInt16(v_strings[1]);

                            string name = v_strings[2];
                            //修改文本数据
                            for (int i = 0; i < list_V_lable.Values.Count; i++)
                            {
                                // Fields are matched by name, not by index or ObjectId, so a text
                                // in any frame definition takes the content of the picked frame's
                                // field with the same name. A name with no matching entry leaves
                                // the text unchanged.
                                if (list_V_lable.Values[i].Name == name)
                                {
                                    if (entity is DBText)
                                    {
                                        DBText text = entity as DBText;
                                        // UpgradeOpen makes the read-opened text writable for the
                                        // assignment, Draw asks for it to be redrawn, and
                                        // DowngradeOpen puts it back to read mode.
                                        text.UpgradeOpen();
                                        text.TextString = list_V_lable.Values[i].Content;
                                        text.Draw();
                                        text.DowngradeOpen();
                                        break;
                                    }
                                    if (entity is MText)
                                    {
                                        MText text = entity as MText;
                                        text.UpgradeOpen();
                                        text.Contents = list_V_lable.Values[i].Content;
                                        text.Draw();
                                        text.DowngradeOpen();
                                        break;
                                    }
                                }
                            }
                        }
                        //修改角色信息
                        if (v_strings[0] == "listView_role")
                        {
                            // Role fields are matched by name in the same way; their index field
                            // is never read.
                            string name = v_strings[2];
                            //修改文本数据
                            for (int i = 0; i < list_V_role.Values.Count; i++)
                            {
                                if (list_V_role.Values[i].Name == name)
                                {
                                    if (entity is DBText)
                                    {
                                        DBText text = entity as DBText;
                                        text.UpgradeOpen();
                                        text.TextString = list_V_role.Values[i].Content;
                                        text.Draw();
                                        text.DowngradeOpen();
                                        break;
                                    }
                                    if (entity is MText)
                                    {
                                        MText text = entity as MText;
                                        text.UpgradeOpen();
                                        text.Contents = list_V_role.Values[i].Content;
                                        text.Draw();
                                        text.DowngradeOpen();
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }

            }
        }

        /// <summary>
        /// 当前图框添加前后缀单击响应
        /// </summary>
        private void button_renameOne_Click(object sender, EventArgs e)
        {
            // Ignored while another handler runs, and refused with a message until a frame has
            // been picked.
            if (isProgramExecuting) return;
            if (!isGetFrame)
            {
                MessageBox.Show(this, "需先拾取图框再操作。", "CAD消息");
                return;
            }
            isProgramExecuting = true;
            // Renames only the picked definition, and each click wraps its current name again.
            RenameFrame();
            isProgramExecuting = false;
        }

        /// <summary>
        /// 添加前后缀当前图框
        /// </summary>
        private void RenameFrame()
        {
            // Returns at once when no frame has been picked.
            if (pickObjectId == ObjectId.Null) return;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (doc.LockDocument())
            {
                Editor ed = doc.Editor;
                Database acCurDb = doc.Database;
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // If setting Name throws, for example because the new name already exists, the
                    // error is shown, the transaction still commits and the name stays unchanged.
                    try
                    {

                        //获取编辑图框的块表
                        BlockTableRecord bltrcd = acTrans.GetObject(pickObjectId, OpenMode.ForWrite) as BlockTableRecord;
                        //添加前后缀
                        bltrcd.Name = this.textBox_Prefix.Text + bltrcd.Name + this.textBox_Suffix.Text;
                        // For example, prefix A-, name TK1 and suffix -01 give A-TK1-01, and a
                        // second click gives A-A-TK1-01-01; with both boxes empty the old name is
                        // simply assigned again.
                        bltrcd.DowngradeOpen();
                        //编辑框参照块名称
                        label_name.Text = "当前图框参照块名称：" + bltrcd.Name;
                    }
                    catch (System.Exception e)
                    {
                        MessageBox.Show(this, e.Message, "CAD消息");
                    }
                    acTrans.Commit();
                }
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SaveConfigInfo()
        {
            //记录前后缀信息
            FormData.configInfo.Frame_Suffix = textBox_Suffix.Text;
            // The values go into the shared FormData.configInfo and are passed to
            // acSaveConfigInfo; Form1_Load reads the configuration through GetConfigInfo when the
            // form opens.
            FormData.configInfo.Frame_Prefix = textBox_Prefix.Text;
            acSubFunction.acSaveConfigInfo(FormData.configInfo);
        }

        /// <summary>
        /// 添加前后缀所有图框
        /// </summary>
        private void button_renameAll_Click(object sender, EventArgs e)
        {
            // A picked frame is required, even though the rename covers every frame referenced in
            // the current space.
            if (isProgramExecuting) return;
            if (!isGetFrame)
            {
                MessageBox.Show(this, "需先拾取图框再操作。", "CAD消息");
                return;
            }
            // isEdited is not set here, so renaming on its own does not make closing regenerate
            // the drawing.
            isProgramExecuting = true;
            //开始写入数据
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (doc.LockDocument())
            {
                Editor ed = doc.Editor;
                Database acCurDb = doc.Database;
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // Only references placed directly in the current space lead to definitions, so
                    // a frame definition with no such reference is not renamed.
                    BlockTableRecord acBlkTbl = acTrans.GetObject(acCurDb.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord;

                    BlockTableRecordEnumerator blockTableRecordsEnumerator = acBlkTbl.GetEnumerator();
                    // Each frame definition is renamed once, however many references point to it.
                    List<ObjectId> renamed = new List<ObjectId>();
                    while (blockTableRecordsEnumerator.MoveNext())
                    {
                        DBObject obj = acTrans.GetObject(blockTableRecordsEnumerator.Current, OpenMode.ForRead);
                        if (obj is BlockReference)
                        {
                            //CAD获取图块实例
                            BlockReference blockReference = obj as BlockReference;
                            BlockTableRecord bltrcd = acTrans.GetObject(blockReference.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                            //判断本块是不是图框
                            if (bltrcd.Comments.Split(';')[0] == "TZK-franking" && !renamed.Contains(bltrcd.ObjectId))
                            {
                                // The id is recorded before renaming, so a definition whose rename
                                // fails is not tried again when its other references come up.
                                renamed.Add(bltrcd.ObjectId);
                                //如果是图框，则添加前后缀
                                bltrcd.UpgradeOpen();

                                // UpgradeOpen above has made the read-opened definition writable
                                // for the rename, and DowngradeOpen after the catch returns it to
                                // read mode either way.
                                try
                                {
                                    //添加前后缀
                                    bltrcd.Name = this.textBox_Prefix.Text + bltrcd.Name + this.textBox_Suffix.Text;
                                }
                                catch (System.Exception ex)
                                {
                                    // The error names the definition by its name as it stands
                                    // after the failed assignment.
                                    MessageBox.Show(this, bltrcd.Name + "：" + ex.Message, "CAD消息");
                                }
                                bltrcd.DowngradeOpen();
                                // The label follows the rename only for the definition that was
                                // picked.
                                if (pickObjectId == bltrcd.ObjectId)
                                {
                                    //编辑框参照块名称
                                    label_name.Text = "当前图框参照块名称：" + bltrcd.Name;
                                }
                            }
                        }

                    }
                    // One commit covers every rename; definitions whose rename threw keep their
                    // old names.
                    acTrans.Commit();
                }
            }
            isProgramExecuting = false;

        }
    }
}
