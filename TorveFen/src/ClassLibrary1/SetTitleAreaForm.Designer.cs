namespace ClassLibrary1
{
    partial class SetTitleAreaForm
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
            this.button_Pick = new System.Windows.Forms.Button();
            this.label_Frame = new System.Windows.Forms.Label();
            this.label_TuMing = new System.Windows.Forms.Label();
            this.textBox_TuMing = new System.Windows.Forms.TextBox();
            this.button_TuMing = new System.Windows.Forms.Button();
            this.label_TuHao = new System.Windows.Forms.Label();
            this.textBox_TuHao = new System.Windows.Forms.TextBox();
            this.button_TuHao = new System.Windows.Forms.Button();
            this.label_ZiXiang1 = new System.Windows.Forms.Label();
            this.textBox_ZiXiang1 = new System.Windows.Forms.TextBox();
            this.button_ZiXiang1 = new System.Windows.Forms.Button();
            this.label_ZiXiang2 = new System.Windows.Forms.Label();
            this.textBox_ZiXiang2 = new System.Windows.Forms.TextBox();
            this.button_ZiXiang2 = new System.Windows.Forms.Button();
            this.button_Save = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_Pick
            // 
            this.button_Pick.Location = new System.Drawing.Point(12, 12);
            this.button_Pick.Name = "button_Pick";
            this.button_Pick.Size = new System.Drawing.Size(90, 23);
            this.button_Pick.TabIndex = 0;
            this.button_Pick.Text = "选择打印框";
            this.button_Pick.UseVisualStyleBackColor = true;
            this.button_Pick.Click += new System.EventHandler(this.button_Pick_Click);
            // 
            // label_Frame
            // 
            this.label_Frame.AutoSize = true;
            this.label_Frame.Location = new System.Drawing.Point(112, 17);
            this.label_Frame.Name = "label_Frame";
            this.label_Frame.Size = new System.Drawing.Size(77, 12);
            this.label_Frame.TabIndex = 1;
            this.label_Frame.Text = "未选择打印框";
            // 
            // label_TuMing
            // 
            this.label_TuMing.AutoSize = true;
            this.label_TuMing.Location = new System.Drawing.Point(12, 54);
            this.label_TuMing.Name = "label_TuMing";
            this.label_TuMing.Size = new System.Drawing.Size(59, 12);
            this.label_TuMing.TabIndex = 2;
            this.label_TuMing.Text = "图名：";
            // 
            // textBox_TuMing
            // 
            this.textBox_TuMing.Location = new System.Drawing.Point(80, 50);
            this.textBox_TuMing.Name = "textBox_TuMing";
            this.textBox_TuMing.ReadOnly = true;
            this.textBox_TuMing.Size = new System.Drawing.Size(250, 21);
            this.textBox_TuMing.TabIndex = 3;
            // 
            // button_TuMing
            // 
            this.button_TuMing.Location = new System.Drawing.Point(340, 49);
            this.button_TuMing.Name = "button_TuMing";
            this.button_TuMing.Size = new System.Drawing.Size(60, 23);
            this.button_TuMing.TabIndex = 4;
            this.button_TuMing.Text = "拾取";
            this.button_TuMing.UseVisualStyleBackColor = true;
            this.button_TuMing.Click += new System.EventHandler(this.button_Area_Click);
            // 
            // label_TuHao
            // 
            this.label_TuHao.AutoSize = true;
            this.label_TuHao.Location = new System.Drawing.Point(12, 84);
            this.label_TuHao.Name = "label_TuHao";
            this.label_TuHao.Size = new System.Drawing.Size(59, 12);
            this.label_TuHao.TabIndex = 5;
            this.label_TuHao.Text = "图号：";
            // 
            // textBox_TuHao
            // 
            this.textBox_TuHao.Location = new System.Drawing.Point(80, 80);
            this.textBox_TuHao.Name = "textBox_TuHao";
            this.textBox_TuHao.ReadOnly = true;
            this.textBox_TuHao.Size = new System.Drawing.Size(250, 21);
            this.textBox_TuHao.TabIndex = 6;
            // 
            // button_TuHao
            // 
            this.button_TuHao.Location = new System.Drawing.Point(340, 79);
            this.button_TuHao.Name = "button_TuHao";
            this.button_TuHao.Size = new System.Drawing.Size(60, 23);
            this.button_TuHao.TabIndex = 7;
            this.button_TuHao.Text = "拾取";
            this.button_TuHao.UseVisualStyleBackColor = true;
            this.button_TuHao.Click += new System.EventHandler(this.button_Area_Click);
            // 
            // label_ZiXiang1
            // 
            this.label_ZiXiang1.AutoSize = true;
            this.label_ZiXiang1.Location = new System.Drawing.Point(12, 114);
            this.label_ZiXiang1.Name = "label_ZiXiang1";
            this.label_ZiXiang1.Size = new System.Drawing.Size(59, 12);
            this.label_ZiXiang1.TabIndex = 8;
            this.label_ZiXiang1.Text = "自选项1：";
            // 
            // textBox_ZiXiang1
            // 
            this.textBox_ZiXiang1.Location = new System.Drawing.Point(80, 110);
            this.textBox_ZiXiang1.Name = "textBox_ZiXiang1";
            this.textBox_ZiXiang1.ReadOnly = true;
            this.textBox_ZiXiang1.Size = new System.Drawing.Size(250, 21);
            this.textBox_ZiXiang1.TabIndex = 9;
            // 
            // button_ZiXiang1
            // 
            this.button_ZiXiang1.Location = new System.Drawing.Point(340, 109);
            this.button_ZiXiang1.Name = "button_ZiXiang1";
            this.button_ZiXiang1.Size = new System.Drawing.Size(60, 23);
            this.button_ZiXiang1.TabIndex = 10;
            this.button_ZiXiang1.Text = "拾取";
            this.button_ZiXiang1.UseVisualStyleBackColor = true;
            this.button_ZiXiang1.Click += new System.EventHandler(this.button_Area_Click);
            // 
            // label_ZiXiang2
            // 
            this.label_ZiXiang2.AutoSize = true;
            this.label_ZiXiang2.Location = new System.Drawing.Point(12, 144);
            this.label_ZiXiang2.Name = "label_ZiXiang2";
            this.label_ZiXiang2.Size = new System.Drawing.Size(59, 12);
            this.label_ZiXiang2.TabIndex = 11;
            this.label_ZiXiang2.Text = "自选项2：";
            // 
            // textBox_ZiXiang2
            // 
            this.textBox_ZiXiang2.Location = new System.Drawing.Point(80, 140);
            this.textBox_ZiXiang2.Name = "textBox_ZiXiang2";
            this.textBox_ZiXiang2.ReadOnly = true;
            this.textBox_ZiXiang2.Size = new System.Drawing.Size(250, 21);
            this.textBox_ZiXiang2.TabIndex = 12;
            // 
            // button_ZiXiang2
            // 
            this.button_ZiXiang2.Location = new System.Drawing.Point(340, 139);
            this.button_ZiXiang2.Name = "button_ZiXiang2";
            this.button_ZiXiang2.Size = new System.Drawing.Size(60, 23);
            this.button_ZiXiang2.TabIndex = 13;
            this.button_ZiXiang2.Text = "拾取";
            this.button_ZiXiang2.UseVisualStyleBackColor = true;
            this.button_ZiXiang2.Click += new System.EventHandler(this.button_Area_Click);
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(250, 175);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(70, 23);
            this.button_Save.TabIndex = 14;
            this.button_Save.Text = "保存";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // button_Close
            // 
            this.button_Close.Location = new System.Drawing.Point(330, 175);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(70, 23);
            this.button_Close.TabIndex = 15;
            this.button_Close.Text = "关闭";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // SetTitleAreaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 210);
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.button_ZiXiang2);
            this.Controls.Add(this.textBox_ZiXiang2);
            this.Controls.Add(this.label_ZiXiang2);
            this.Controls.Add(this.button_ZiXiang1);
            this.Controls.Add(this.textBox_ZiXiang1);
            this.Controls.Add(this.label_ZiXiang1);
            this.Controls.Add(this.button_TuHao);
            this.Controls.Add(this.textBox_TuHao);
            this.Controls.Add(this.label_TuHao);
            this.Controls.Add(this.button_TuMing);
            this.Controls.Add(this.textBox_TuMing);
            this.Controls.Add(this.label_TuMing);
            this.Controls.Add(this.label_Frame);
            this.Controls.Add(this.button_Pick);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetTitleAreaForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置标题区域";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button button_Pick;
        private System.Windows.Forms.Label label_Frame;
        private System.Windows.Forms.Label label_TuMing;
        private System.Windows.Forms.TextBox textBox_TuMing;
        private System.Windows.Forms.Button button_TuMing;
        private System.Windows.Forms.Label label_TuHao;
        private System.Windows.Forms.TextBox textBox_TuHao;
        private System.Windows.Forms.Button button_TuHao;
        private System.Windows.Forms.Label label_ZiXiang1;
        private System.Windows.Forms.TextBox textBox_ZiXiang1;
        private System.Windows.Forms.Button button_ZiXiang1;
        private System.Windows.Forms.Label label_ZiXiang2;
        private System.Windows.Forms.TextBox textBox_ZiXiang2;
        private System.Windows.Forms.Button button_ZiXiang2;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Button button_Close;
    }
}
