namespace ClassLibrary1.SmartFrame
{
    partial class ExportCustomFrame_Form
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
            this.checkedListBox_frames = new System.Windows.Forms.CheckedListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.button_export = new System.Windows.Forms.Button();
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
            // checkedListBox_frames
            // 
            this.checkedListBox_frames.CheckOnClick = true;
            this.checkedListBox_frames.FormattingEnabled = true;
            this.checkedListBox_frames.Location = new System.Drawing.Point(12, 30);
            this.checkedListBox_frames.Name = "checkedListBox_frames";
            this.checkedListBox_frames.Size = new System.Drawing.Size(240, 196);
            this.checkedListBox_frames.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 241);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "文件名称";
            // 
            // textBox_name
            // 
            this.textBox_name.Location = new System.Drawing.Point(70, 237);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(182, 21);
            this.textBox_name.TabIndex = 3;
            // 
            // button_export
            // 
            this.button_export.Location = new System.Drawing.Point(102, 270);
            this.button_export.Name = "button_export";
            this.button_export.Size = new System.Drawing.Size(70, 23);
            this.button_export.TabIndex = 4;
            this.button_export.Text = "导出";
            this.button_export.UseVisualStyleBackColor = true;
            this.button_export.Click += new System.EventHandler(this.button_export_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(182, 270);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(70, 23);
            this.button_cancel.TabIndex = 5;
            this.button_cancel.Text = "关闭";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // ExportCustomFrame_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(264, 305);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkedListBox_frames);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_name);
            this.Controls.Add(this.button_export);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportCustomFrame_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "导出自定义图框";
            this.Load += new System.EventHandler(this.ExportCustomFrame_Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox checkedListBox_frames;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.Button button_export;
        private System.Windows.Forms.Button button_cancel;
    }
}
