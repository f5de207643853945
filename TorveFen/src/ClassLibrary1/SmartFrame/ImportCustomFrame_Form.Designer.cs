namespace ClassLibrary1.SmartFrame
{
    partial class ImportCustomFrame_Form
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
            this.listBox_files = new System.Windows.Forms.ListBox();
            this.button_import = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "图框文件";
            // 
            // listBox_files
            // 
            this.listBox_files.ItemHeight = 12;
            this.listBox_files.Location = new System.Drawing.Point(12, 30);
            this.listBox_files.Name = "listBox_files";
            this.listBox_files.Size = new System.Drawing.Size(240, 220);
            this.listBox_files.TabIndex = 1;
            // 
            // button_import
            // 
            this.button_import.Location = new System.Drawing.Point(102, 262);
            this.button_import.Name = "button_import";
            this.button_import.Size = new System.Drawing.Size(70, 23);
            this.button_import.TabIndex = 2;
            this.button_import.Text = "导入";
            this.button_import.UseVisualStyleBackColor = true;
            this.button_import.Click += new System.EventHandler(this.button_import_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(182, 262);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(70, 23);
            this.button_cancel.TabIndex = 3;
            this.button_cancel.Text = "关闭";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // ImportCustomFrame_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(264, 297);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox_files);
            this.Controls.Add(this.button_import);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportCustomFrame_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "导入自定义图框";
            this.Load += new System.EventHandler(this.ImportCustomFrame_Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBox_files;
        private System.Windows.Forms.Button button_import;
        private System.Windows.Forms.Button button_cancel;
    }
}
