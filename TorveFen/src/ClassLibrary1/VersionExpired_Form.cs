/*
 * Shows a notice form whose link label is filled with a download address from
 * WebService.Download_Address when the form is built. Clicking the link opens that address through
 * the shell, and the close button closes the form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorveFen;

namespace ClassLibrary1
{
    public partial class VersionExpired_Form : Form
    {
        public VersionExpired_Form()
        {
            InitializeComponent();
            //下载地址由服务端提供
            linkLabel_address.Text = WebService.Download_Address();
        }

        private void linkLabel_address_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The label text is passed as is to Process.Start, so whatever address the server
            // returned is opened by its default handler.
            Process.Start(linkLabel_address.Text);
        }

        private void button_close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
