using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FormsTest2;
using Microsoft.Win32;
using Xunit;

public class RegistrationTests
{
    static string[] RunRegistration()
    {
        using (var form = new mainForm1())
        {
            form.Show();   // Load runs the registration
            var list = (ListBox)typeof(mainForm1).GetField("listBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            var lines = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
            form.Close();
            return lines;
        }
    }

    [Fact]
    public void LoadRegistersThePluginInEachProductOfAReleaseWhoseDllIsPresent()
    {
        string exeDir = Path.GetDirectoryName(typeof(mainForm1).Assembly.Location);
        string dll = Path.Combine(exeDir, "TorveFen240.dll");
        bool madeDll = !File.Exists(dll);
        if (madeDll) File.WriteAllText(dll, "");
        File.Delete(Path.Combine(exeDir, "TorveFen231.dll"));
        bool hadAutodesk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk") != null;
        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Autodesk\AutoCAD\R24.0\ACAD-4101:804\Applications").Close();
        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Autodesk\AutoCAD\R23.1\ACAD-3001:804\Applications").Close();
        try
        {
            var lines = RunRegistration();
            Assert.True(lines.Contains("在AutoCAD 2021中注册成功。"), string.Join("|", lines));
            int i = System.Array.IndexOf(lines, "查询到AutoCAD 2020，开始注册……");
            Assert.True(i >= 0);
            Assert.Equal("缺少相关组件，注册失败。", lines[i + 1]);

            RunRegistration();
            using (var apps = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\AutoCAD\R24.0\ACAD-4101:804\Applications"))
            {
                Assert.Single(apps.GetSubKeyNames(), n => n.ToUpperInvariant() == "TORVEFEN240");
                using (var entry = apps.OpenSubKey("TorveFen240"))
                {
                    Assert.Equal(2, entry.GetValue("LOADCTRLS"));
                    Assert.Equal(exeDir + "\\TorveFen240.dll", entry.GetValue("LOADER"));
                    Assert.Equal(1, entry.GetValue("MANAGED"));
                }
            }
            using (var apps = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\AutoCAD\R23.1\ACAD-3001:804\Applications"))
            {
                Assert.Empty(apps.GetSubKeyNames());
            }
        }
        finally
        {
            if (hadAutodesk)
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Autodesk\AutoCAD\R24.0");
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Autodesk\AutoCAD\R23.1");
            }
            else
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Autodesk");
            }
            if (madeDll) File.Delete(dll);
        }
    }
}
