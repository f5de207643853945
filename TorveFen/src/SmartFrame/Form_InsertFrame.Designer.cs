namespace SmartFrame
{
    partial class Form_InsertFrame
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
            this.label1 = new System.Windows.Forms.Label();
            this.listBox_frames = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_scale = new System.Windows.Forms.TextBox();
            this.button_insert = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "自定义图框";
            // 
            // listBox_frames
            // 
            this.listBox_frames.ItemHeight = 12;
            this.listBox_frames.Location = new System.Drawing.Point(12, 30);
            this.listBox_frames.Name = "listBox_frames";
            this.listBox_frames.Size = new System.Drawing.Size(240, 196);
            this.listBox_frames.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 241);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "比例";
            // 
            // textBox_scale
            // 
            this.textBox_scale.Location = new System.Drawing.Point(48, 237);
            this.textBox_scale.Name = "textBox_scale";
            this.textBox_scale.Size = new System.Drawing.Size(80, 21);
            this.textBox_scale.TabIndex = 3;
            this.textBox_scale.Text = "1";
            // 
            // button_insert
            // 
            this.button_insert.Location = new System.Drawing.Point(102, 270);
            this.button_insert.Name = "button_insert";
            this.button_insert.Size = new System.Drawing.Size(70, 23);
            this.button_insert.TabIndex = 4;
            this.button_insert.Text = "插入";
            this.button_insert.UseVisualStyleBackColor = true;
            this.button_insert.Click += new System.EventHandler(this.button_insert_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(182, 270);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(70, 23);
            this.button_cancel.TabIndex = 5;
            this.button_cancel.Text = "取消";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // Form_InsertFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(264, 305);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox_frames);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_scale);
            this.Controls.Add(this.button_insert);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_InsertFrame";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "插入自定义图框";
            this.Load += new System.EventHandler(this.Form_InsertFrame_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBox_frames;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_scale;
        private System.Windows.Forms.Button button_insert;
        private System.Windows.Forms.Button button_cancel;
    }
}
