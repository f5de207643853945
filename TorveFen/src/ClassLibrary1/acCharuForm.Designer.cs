namespace ClassLibrary1
{
    partial class acCharuForm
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
            this.comboBox_Frame = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_Scale = new System.Windows.Forms.TextBox();
            this.radioButton_H = new System.Windows.Forms.RadioButton();
            this.radioButton_V = new System.Windows.Forms.RadioButton();
            this.button_Insert = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "图框：";
            // 
            // comboBox_Frame
            // 
            this.comboBox_Frame.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Frame.Location = new System.Drawing.Point(70, 16);
            this.comboBox_Frame.Name = "comboBox_Frame";
            this.comboBox_Frame.Size = new System.Drawing.Size(150, 20);
            this.comboBox_Frame.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "比例：";
            // 
            // textBox_Scale
            // 
            this.textBox_Scale.Location = new System.Drawing.Point(70, 48);
            this.textBox_Scale.Name = "textBox_Scale";
            this.textBox_Scale.Size = new System.Drawing.Size(150, 21);
            this.textBox_Scale.TabIndex = 3;
            this.textBox_Scale.Text = "100";
            // 
            // radioButton_H
            // 
            this.radioButton_H.AutoSize = true;
            this.radioButton_H.Checked = true;
            this.radioButton_H.Location = new System.Drawing.Point(70, 82);
            this.radioButton_H.Name = "radioButton_H";
            this.radioButton_H.Size = new System.Drawing.Size(47, 16);
            this.radioButton_H.TabIndex = 4;
            this.radioButton_H.TabStop = true;
            this.radioButton_H.Text = "横向";
            this.radioButton_H.UseVisualStyleBackColor = true;
            // 
            // radioButton_V
            // 
            this.radioButton_V.AutoSize = true;
            this.radioButton_V.Location = new System.Drawing.Point(140, 82);
            this.radioButton_V.Name = "radioButton_V";
            this.radioButton_V.Size = new System.Drawing.Size(47, 16);
            this.radioButton_V.TabIndex = 5;
            this.radioButton_V.Text = "纵向";
            this.radioButton_V.UseVisualStyleBackColor = true;
            // 
            // button_Insert
            // 
            this.button_Insert.Location = new System.Drawing.Point(70, 115);
            this.button_Insert.Name = "button_Insert";
            this.button_Insert.Size = new System.Drawing.Size(70, 23);
            this.button_Insert.TabIndex = 6;
            this.button_Insert.Text = "插入";
            this.button_Insert.UseVisualStyleBackColor = true;
            this.button_Insert.Click += new System.EventHandler(this.button_Insert_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(150, 115);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(70, 23);
            this.button_Cancel.TabIndex = 7;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // acCharuForm
            // 
            this.AcceptButton = this.button_Insert;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(244, 155);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Insert);
            this.Controls.Add(this.radioButton_V);
            this.Controls.Add(this.radioButton_H);
            this.Controls.Add(this.textBox_Scale);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_Frame);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "acCharuForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "插入打印框";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_Frame;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_Scale;
        private System.Windows.Forms.RadioButton radioButton_H;
        private System.Windows.Forms.RadioButton radioButton_V;
        private System.Windows.Forms.Button button_Insert;
        private System.Windows.Forms.Button button_Cancel;
    }
}
