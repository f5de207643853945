namespace SmartFrame
{
    partial class Form_EditFrame
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] { "", "专业负责", "专业负责", "专业负责", "专业负责" }, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new string[] { "10-", "地下一层火灾自动报警系统平面图" }, -1);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new string[] { "", "11", "11", "11", "11" }, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new string[] { "1", "专业负责", "专业负责", "专业负责", "专业负责" }, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("2");
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("3");
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("4");
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem("5");
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem("6");
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem("7");
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem("8");
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem("9");
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBox_listviewin = new System.Windows.Forms.TextBox();
            this.listView_lable = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.listView_role = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.button_editAll = new System.Windows.Forms.Button();
            this.button_pickup = new System.Windows.Forms.Button();
            this.button_editOne = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label_name = new System.Windows.Forms.Label();
            this.button_renameAll = new System.Windows.Forms.Button();
            this.button_renameOne = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_Suffix = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_Prefix = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button_cancel = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textBox_listviewin);
            this.groupBox3.Controls.Add(this.listView_lable);
            this.groupBox3.Location = new System.Drawing.Point(8, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(316, 315);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "图签信息";
            // 
            // textBox_listviewin
            // 
            this.textBox_listviewin.AccessibleName = "";
            this.textBox_listviewin.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.textBox_listviewin.ForeColor = System.Drawing.Color.Red;
            this.textBox_listviewin.Location = new System.Drawing.Point(146, 166);
            this.textBox_listviewin.Name = "textBox_listviewin";
            this.textBox_listviewin.Size = new System.Drawing.Size(70, 24);
            this.textBox_listviewin.TabIndex = 42;
            this.textBox_listviewin.Tag = "0";
            this.textBox_listviewin.Text = "修改字段";
            this.textBox_listviewin.Visible = false;
            // 
            // listView_lable
            // 
            this.listView_lable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5});
            this.listView_lable.FullRowSelect = true;
            this.listView_lable.GridLines = true;
            this.listView_lable.HideSelection = false;
            listViewItem1.Tag = "";
            this.listView_lable.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12});
            this.listView_lable.Location = new System.Drawing.Point(8, 21);
            this.listView_lable.MultiSelect = false;
            this.listView_lable.Name = "listView_lable";
            this.listView_lable.Size = new System.Drawing.Size(300, 288);
            this.listView_lable.TabIndex = 2;
            this.listView_lable.TileSize = new System.Drawing.Size(10, 10);
            this.listView_lable.UseCompatibleStateImageBehavior = false;
            this.listView_lable.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "图签信息";
            this.columnHeader4.Width = 65;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "图签内容";
            this.columnHeader5.Width = 192;
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar1.Location = new System.Drawing.Point(383, 284);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(70, 23);
            this.progressBar1.TabIndex = 10;
            this.progressBar1.Tag = "11212";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.listView_role);
            this.groupBox2.Location = new System.Drawing.Point(332, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(165, 257);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "签名信息";
            // 
            // listView_role
            // 
            this.listView_role.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader6});
            this.listView_role.FullRowSelect = true;
            this.listView_role.GridLines = true;
            this.listView_role.HideSelection = false;
            listViewItem13.Tag = "";
            this.listView_role.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21});
            this.listView_role.Location = new System.Drawing.Point(8, 21);
            this.listView_role.MultiSelect = false;
            this.listView_role.Name = "listView_role";
            this.listView_role.Size = new System.Drawing.Size(150, 230);
            this.listView_role.TabIndex = 0;
            this.listView_role.UseCompatibleStateImageBehavior = false;
            this.listView_role.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "角    色";
            this.columnHeader3.Width = 65;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "姓    名";
            this.columnHeader6.Width = 65;
            // 
            // button_editAll
            // 
            this.button_editAll.Location = new System.Drawing.Point(340, 300);
            this.button_editAll.Name = "button_editAll";
            this.button_editAll.Size = new System.Drawing.Size(70, 23);
            this.button_editAll.TabIndex = 8;
            this.button_editAll.Text = "修改全部";
            this.button_editAll.UseVisualStyleBackColor = true;
            this.button_editAll.Click += new System.EventHandler(this.button_editAll_Click);
            // 
            // button_pickup
            // 
            this.button_pickup.Location = new System.Drawing.Point(340, 271);
            this.button_pickup.Name = "button_pickup";
            this.button_pickup.Size = new System.Drawing.Size(70, 23);
            this.button_pickup.TabIndex = 0;
            this.button_pickup.Text = "拾取图框";
            this.button_pickup.UseVisualStyleBackColor = true;
            this.button_pickup.Click += new System.EventHandler(this.button_pickup_Click);
            // 
            // button_editOne
            // 
            this.button_editOne.Location = new System.Drawing.Point(420, 271);
            this.button_editOne.Name = "button_editOne";
            this.button_editOne.Size = new System.Drawing.Size(70, 23);
            this.button_editOne.TabIndex = 11;
            this.button_editOne.Text = "修改当前";
            this.button_editOne.UseVisualStyleBackColor = true;
            this.button_editOne.Click += new System.EventHandler(this.button_editOne_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_name);
            this.groupBox1.Controls.Add(this.button_renameAll);
            this.groupBox1.Controls.Add(this.button_renameOne);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textBox_Suffix);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textBox_Prefix);
            this.groupBox1.Location = new System.Drawing.Point(8, 330);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(489, 70);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "图框名添加前后缀";
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(6, 19);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(197, 12);
            this.label_name.TabIndex = 14;
            this.label_name.Text = "当前图框参照块名称：(未选择图框)";
            // 
            // button_renameAll
            // 
            this.button_renameAll.Location = new System.Drawing.Point(387, 37);
            this.button_renameAll.Name = "button_renameAll";
            this.button_renameAll.Size = new System.Drawing.Size(95, 23);
            this.button_renameAll.TabIndex = 14;
            this.button_renameAll.Text = "全部图框添加";
            this.button_renameAll.UseVisualStyleBackColor = true;
            this.button_renameAll.Click += new System.EventHandler(this.button_renameAll_Click);
            // 
            // button_renameOne
            // 
            this.button_renameOne.Location = new System.Drawing.Point(286, 37);
            this.button_renameOne.Name = "button_renameOne";
            this.button_renameOne.Size = new System.Drawing.Size(95, 23);
            this.button_renameOne.TabIndex = 13;
            this.button_renameOne.Text = "当前图框添加";
            this.button_renameOne.UseVisualStyleBackColor = true;
            this.button_renameOne.Click += new System.EventHandler(this.button_renameOne_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(134, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "后缀";
            // 
            // textBox_Suffix
            // 
            this.textBox_Suffix.Location = new System.Drawing.Point(165, 39);
            this.textBox_Suffix.Name = "textBox_Suffix";
            this.textBox_Suffix.Size = new System.Drawing.Size(70, 21);
            this.textBox_Suffix.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "前缀";
            // 
            // textBox_Prefix
            // 
            this.textBox_Prefix.Location = new System.Drawing.Point(37, 39);
            this.textBox_Prefix.Name = "textBox_Prefix";
            this.textBox_Prefix.Size = new System.Drawing.Size(70, 21);
            this.textBox_Prefix.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(120, 160);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(297, 27);
            this.label1.TabIndex = 15;
            this.label1.Text = "正在更新CAD数据库……";
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_cancel.Location = new System.Drawing.Point(420, 300);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(70, 23);
            this.button_cancel.TabIndex = 16;
            this.button_cancel.Text = "完成";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // Form_EditFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(504, 407);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_editOne);
            this.Controls.Add(this.button_pickup);
            this.Controls.Add(this.button_editAll);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(520, 446);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(520, 446);
            this.Name = "Form_EditFrame";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "编辑图框";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListView listView_lable;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView listView_role;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Button button_editAll;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button button_pickup;
        private System.Windows.Forms.Button button_editOne;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button_renameOne;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_Suffix;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_Prefix;
        private System.Windows.Forms.TextBox textBox_listviewin;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.Button button_renameAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_cancel;
    }
}
