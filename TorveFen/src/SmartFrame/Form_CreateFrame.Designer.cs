namespace SmartFrame
{
    partial class Form_CreateFrame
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
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.button_border = new System.Windows.Forms.Button();
            this.label_frame = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listView_lable = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.textBox_lable = new System.Windows.Forms.TextBox();
            this.button_addLable = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.listView_role = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.textBox_role = new System.Windows.Forms.TextBox();
            this.button_addRole = new System.Windows.Forms.Button();
            this.button_create = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(12, 15);
            this.label_name.Name = "label_name";
            this.label_name.TabIndex = 0;
            this.label_name.Text = "图框名称";
            // 
            // textBox_name
            // 
            this.textBox_name.Location = new System.Drawing.Point(70, 11);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(150, 21);
            this.textBox_name.TabIndex = 1;
            // 
            // button_border
            // 
            this.button_border.Location = new System.Drawing.Point(236, 10);
            this.button_border.Name = "button_border";
            this.button_border.Size = new System.Drawing.Size(70, 23);
            this.button_border.TabIndex = 2;
            this.button_border.Text = "选择边框";
            this.button_border.UseVisualStyleBackColor = true;
            this.button_border.Click += new System.EventHandler(this.button_border_Click);
            // 
            // label_frame
            // 
            this.label_frame.AutoSize = true;
            this.label_frame.Location = new System.Drawing.Point(316, 15);
            this.label_frame.Name = "label_frame";
            this.label_frame.TabIndex = 3;
            this.label_frame.Text = "标准图框：(未选择边框)";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listView_lable);
            this.groupBox1.Controls.Add(this.textBox_lable);
            this.groupBox1.Controls.Add(this.button_addLable);
            this.groupBox1.Location = new System.Drawing.Point(8, 42);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(316, 262);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "图签信息";
            // 
            // listView_lable
            // 
            this.listView_lable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView_lable.FullRowSelect = true;
            this.listView_lable.GridLines = true;
            this.listView_lable.HideSelection = false;
            this.listView_lable.Location = new System.Drawing.Point(8, 21);
            this.listView_lable.MultiSelect = false;
            this.listView_lable.Name = "listView_lable";
            this.listView_lable.Size = new System.Drawing.Size(300, 200);
            this.listView_lable.TabIndex = 0;
            this.listView_lable.UseCompatibleStateImageBehavior = false;
            this.listView_lable.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "字段名称";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "字段内容";
            this.columnHeader2.Width = 200;
            // 
            // textBox_lable
            // 
            this.textBox_lable.Location = new System.Drawing.Point(8, 230);
            this.textBox_lable.Name = "textBox_lable";
            this.textBox_lable.Size = new System.Drawing.Size(220, 21);
            this.textBox_lable.TabIndex = 1;
            // 
            // button_addLable
            // 
            this.button_addLable.Location = new System.Drawing.Point(238, 229);
            this.button_addLable.Name = "button_addLable";
            this.button_addLable.Size = new System.Drawing.Size(70, 23);
            this.button_addLable.TabIndex = 2;
            this.button_addLable.Text = "添加";
            this.button_addLable.UseVisualStyleBackColor = true;
            this.button_addLable.Click += new System.EventHandler(this.button_addLable_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.listView_role);
            this.groupBox2.Controls.Add(this.textBox_role);
            this.groupBox2.Controls.Add(this.button_addRole);
            this.groupBox2.Location = new System.Drawing.Point(332, 42);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(240, 262);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "签名信息";
            // 
            // listView_role
            // 
            this.listView_role.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.listView_role.FullRowSelect = true;
            this.listView_role.GridLines = true;
            this.listView_role.HideSelection = false;
            this.listView_role.Location = new System.Drawing.Point(8, 21);
            this.listView_role.MultiSelect = false;
            this.listView_role.Name = "listView_role";
            this.listView_role.Size = new System.Drawing.Size(224, 200);
            this.listView_role.TabIndex = 0;
            this.listView_role.UseCompatibleStateImageBehavior = false;
            this.listView_role.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "角    色";
            this.columnHeader3.Width = 65;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "姓    名";
            this.columnHeader4.Width = 120;
            // 
            // textBox_role
            // 
            this.textBox_role.Location = new System.Drawing.Point(8, 230);
            this.textBox_role.Name = "textBox_role";
            this.textBox_role.Size = new System.Drawing.Size(144, 21);
            this.textBox_role.TabIndex = 1;
            // 
            // button_addRole
            // 
            this.button_addRole.Location = new System.Drawing.Point(162, 229);
            this.button_addRole.Name = "button_addRole";
            this.button_addRole.Size = new System.Drawing.Size(70, 23);
            this.button_addRole.TabIndex = 2;
            this.button_addRole.Text = "添加";
            this.button_addRole.UseVisualStyleBackColor = true;
            this.button_addRole.Click += new System.EventHandler(this.button_addRole_Click);
            // 
            // button_create
            // 
            this.button_create.Location = new System.Drawing.Point(422, 312);
            this.button_create.Name = "button_create";
            this.button_create.Size = new System.Drawing.Size(70, 23);
            this.button_create.TabIndex = 6;
            this.button_create.Text = "创建";
            this.button_create.UseVisualStyleBackColor = true;
            this.button_create.Click += new System.EventHandler(this.button_create_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(502, 312);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(70, 23);
            this.button_cancel.TabIndex = 7;
            this.button_cancel.Text = "关闭";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // Form_CreateFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 345);
            this.Controls.Add(this.label_name);
            this.Controls.Add(this.textBox_name);
            this.Controls.Add(this.button_border);
            this.Controls.Add(this.label_frame);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button_create);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_CreateFrame";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "创建自定义图框";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.Button button_border;
        private System.Windows.Forms.Label label_frame;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView listView_lable;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TextBox textBox_lable;
        private System.Windows.Forms.Button button_addLable;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView listView_role;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.TextBox textBox_role;
        private System.Windows.Forms.Button button_addRole;
        private System.Windows.Forms.Button button_create;
        private System.Windows.Forms.Button button_cancel;
    }
}
