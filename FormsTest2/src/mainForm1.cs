/*
 * Registers plug-in DLLs with each installed CAD release it recognises by writing registry
 * entries, and logs every step in the list box. As the form loads, Regedit reads the release
 * subkeys under HKLM\SOFTWARE\Autodesk\AutoCAD and maps each known one to a DLL name and a display
 * name. It checks that the DLL sits beside this executable, then rewrites an Applications entry
 * under every product subkey of that release. RegistryExample writes and lists values under
 * HKEY_CLASSES_ROOT\.torrero and reports the elapsed time. The close button ends the form and the
 * program.
 */
using Microsoft.Win32;
using System;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace FormsTest2
{
    public partial class mainForm1 : Form
    {
        public mainForm1()
        {
            // Builds the controls and wires the Load and click handlers, so it must run before any
            // control is touched.
            InitializeComponent();
        }

        /// <summary>
        /// Regedit runs synchronously inside Load, before the form is first shown, so the window
        /// appears only once registration has finished and the whole log is filled.
        /// </summary>
        private void mainForm1_Load(object sender, EventArgs e)
        {
            // Only RegistryExample makes the text box visible again.
            textBox1.Visible = false;

            listBox1.Items.Add("开始将CHT注册到AutoCAD程序中。");
            listBox1.Items.Add("");
            Regedit();

        }

        /// <summary>
        /// Returns the folder of the executing assembly's first module file. Regedit looks for the
        /// DLLs there and writes the same folder into LOADER, so registration points at wherever
        /// this program is run from.
        /// </summary>
        private string GetCurrentPath()
        {
            Module module = Assembly.GetExecutingAssembly().GetModules()[0];
            return Path.GetDirectoryName(module.FullyQualifiedName);
        }

        /// <summary>
        /// Each release either logs success or failure, or is skipped if it is unknown. Any
        /// exception is logged per release or per product, except a failure to open the root keys,
        /// which is silently swallowed.
        /// </summary>
        private void Regedit()
        {
            //获取当前程序所在目录
            var currentPath = GetCurrentPath();

            listBox1.Items.Add("正在计算机系统中查询已安装的CAD……");
            listBox1.Items.Add("");

            // Both are shared across loop iterations. version keeps the last matched release's
            // name and stays empty only if no known release was reached, which the check after the
            // loop relies on.
            string torrero = string.Empty;
            string version = string.Empty;

            // When SOFTWARE is opened writable without elevation, the throw lands in the empty
            // catch, version stays empty, and the closing lines advise checking registry
            // permissions.
            try
            {
                // 打开指定路径的子项
                using (RegistryKey registrySoftware = Registry.LocalMachine.OpenSubKey("SOFTWARE", true))
                using (RegistryKey registryAutodesk = registrySoftware.OpenSubKey("Autodesk", true))
                using (RegistryKey registryAcad = registryAutodesk.OpenSubKey("AutoCAD", true))
                {
                    // Only the last OpenSubKey can give null here. If SOFTWARE or Autodesk is
                    // missing, or write access to HKLM is denied, the opening throws and the outer
                    // catch takes over.
                    if (registryAcad == null)
                    {
                        listBox1.Items.Add("当前计算机系统中检测不到安装的任何版本的CAD程序。");
                        // This return also skips the closing lines added at the end of the method.
                        return;
                    }
                    //获取当前计算机CAD版本
                    string[] subKeyAcad = registryAcad.GetSubKeyNames();
                    foreach (string s in subKeyAcad)
                    {
                        // A failure in one release is logged, and the remaining releases are still
                        // tried.
                        try
                        {
                            // Several releases share one plug-in build, e.g. R24.0 to R24.3 all
                            // load TorveFen240.
                            switch (s.ToUpperInvariant())
                            {
                                // Matching uses the upper-cased name, so "r24.1" matches "R24.1"
                                // and selects TorveFen240. Any name not listed reaches default.
                                case "R19.0":
                                    torrero = "TorveFen191";
                                    version = "AutoCAD 2013";
                                    break;
                                case "R19.1":
                                    torrero = "TorveFen191";
                                    version = "AutoCAD 2014";
                                    break;
                                case "R20.0":
                                    torrero = "TorveFen201";
                                    version = "AutoCAD 2015";
                                    break;
                                case "R20.1":
                                    torrero = "TorveFen201";
                                    version = "AutoCAD 2016";
                                    break;
                                case "R21.0":
                                    torrero = "TorveFen210";
                                    version = "AutoCAD 2017";
                                    break;
                                case "R22.0":
                                    torrero = "TorveFen220";
                                    version = "AutoCAD 2018";
                                    break;
                                case "R23.0":
                                    torrero = "TorveFen231";
                                    version = "AutoCAD 2019";
                                    break;
                                case "R23.1":
                                    torrero = "TorveFen231";
                                    version = "AutoCAD 2020";
                                    break;
                                case "R24.0":
                                    torrero = "TorveFen240";
                                    version = "AutoCAD 2021";
                                    break;
                                case "R24.1":
                                    torrero = "TorveFen240";
                                    version = "AutoCAD 2022";
                                    break;
                                case "R24.2":
                                    torrero = "TorveFen240";
                                    version = "AutoCAD 2023";
                                    break;
                                case "R24.3":
                                    torrero = "TorveFen240";
                                    version = "AutoCAD 2024";
                                    break;
                                default:
                                    torrero = string.Empty;
                                    break;
                            }
                            // An unrecognised release is skipped silently, and version keeps the
                            // previous release's name.
                            if (torrero == string.Empty) continue;
                            // 打开指定路径的子项
                            using (RegistryKey registryVersion = registryAcad.OpenSubKey(s, true))
                            {
                                // OpenSubKey gives null if the release key cannot be found, and
                                // the release is then skipped without a log line.
                                if (registryVersion == null) continue;
                                listBox1.Items.Add("查询到" + version + "，开始注册……");
                                // For example, currentPath "C:\Tools" and torrero "TorveFen240"
                                // give "C:\Tools\TorveFen240.dll", the same string later written
                                // to LOADER.
                                string filePath = currentPath + "\\" + torrero + ".dll";
                                if (!File.Exists(filePath))
                                {
                                    // Nothing is written to the registry for this release when its
                                    // DLL is absent.
                                    listBox1.Items.Add("缺少相关组件，注册失败。");
                                    continue;
                                }
                                try
                                {
                                    // Product subkeys are kept when their name contains "ACAD" in
                                    // any letter case.
                                    List<string> products = registryVersion.GetSubKeyNames().Where(p => p.ToUpperInvariant().Contains("ACAD")).ToList();
                                    int registered = 0;
                                    foreach (string product in products)
                                    {
                                        listBox1.Items.Add("……");
                                        // The product key is closed right after its Applications
                                        // child is opened, and the child handle stays usable. If
                                        // the product key cannot be opened, the next line throws
                                        // and the whole release is reported as failed.
                                        RegistryKey registryProduct = registryVersion.OpenSubKey(product, true);
                                        RegistryKey registryApplications = registryProduct.OpenSubKey("Applications", true);
                                        registryProduct.Close();
                                        if (registryApplications == null) continue;
                                        // Deleting any existing entry with its whole tree before
                                        // recreating it means values from an earlier registration
                                        // do not survive, so re-running gives the same result.
                                        RegistryKey registryOld = registryApplications.OpenSubKey(torrero, true);
                                        if (registryOld != null)
                                        {
                                            registryOld.Close();
                                            registryApplications.DeleteSubKeyTree(torrero);
                                        }
                                        RegistryKey registryProgID = registryApplications.CreateSubKey(torrero);
                                        // The int arguments are stored as REG_DWORD values and the
                                        // path as a string.
                                        registryProgID.SetValue("LOADCTRLS", 2);
                                        registryProgID.SetValue("LOADER", currentPath + "\\" + torrero + ".dll");
                                        registryProgID.SetValue("MANAGED", 1);
                                        registryProgID.Close();
                                        registryApplications.Close();
                                        registered++;
                                    }
                                    // A release none of whose products could take the entry is
                                    // reported as failed.
                                    listBox1.Items.Add("在" + version + (registered > 0 ? "中注册成功。" : "中注册失败。"));
                                    listBox1.Items.Add("");
                                }
                                catch (Exception)
                                {
                                    // An exception in one product stops the remaining products of
                                    // this release, and the release is reported as failed even if
                                    // earlier products were already written.
                                    listBox1.Items.Add("在" + version + "中注册失败。");
                                    listBox1.Items.Add("");
                                }
                            }
                        }
                        catch(Exception)
                        {
                            listBox1.Items.Add("在" + version + "中注册失败。");
                            listBox1.Items.Add("");
                        }
                    }
                }
            }
            catch
            { }

            // A release whose DLL was missing still set version, so this message appears only when
            // no known release was matched or the root keys could not be opened.
            if (version == string.Empty)
            {
                listBox1.Items.Add("当前计算机系统中检测不到安装的任何版本的CAD程序。");
                listBox1.Items.Add("请检查当前用户注册表访问权限后，重新注册。");
            }
            listBox1.Items.Add(">>程序运行完毕<<");
            listBox1.Items.Add("");
            listBox1.Items.Add(">>请关闭本窗口后运行CAD<<");
            listBox1.Items.Add("");
            listBox1.Items.Add("");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Closing the only form ends Application.Run, which ends the program.
            Close();
        }

        /// <summary>
        /// Writes two values under HKEY_CLASSES_ROOT\.torrero, then lists the subkeys and values found
        /// there.
        /// </summary>
        private void RegistryExample(object sender, System.EventArgs e)
        {
            // Start time, used for the elapsed time logged after the listing.
            DateTime d1 = System.DateTime.Now;

            // The text box is shown, and its current text is stored as the textBox1 value below.
            textBox1.Visible = true;
            int v = 24;

            RegistryKey acadRegistryRoot = Registry.ClassesRoot;
            // CreateSubKey opens the key if it exists or creates it otherwise. Writing under
            // HKEY_CLASSES_ROOT needs elevated rights, or it throws.
            acadRegistryRoot.CreateSubKey(".torrero").SetValue("validity", v);
            acadRegistryRoot.CreateSubKey(".torrero").SetValue("textBox1", textBox1.Text);

            string[] sSubKeyNames1 = acadRegistryRoot.GetSubKeyNames();

            foreach (string s in sSubKeyNames1)
            {
                // The list is cleared on every pass, so only the current name stays. When .torrero
                // is reached, its details are added and the break at the end keeps them on screen.
                listBox1.Items.Clear();
                listBox1.Items.Add(s);
                if (s == ".torrero")
                {
                    listBox1.Items.Add("=====torreroRegistryKey.GetSubKeyNames=======");
                    // 打开指定路径的子项
                    RegistryKey torreroRegistryKey = acadRegistryRoot.OpenSubKey(s, true);

                    // validity is written as a value, not a subkey, so the branch below runs only
                    // if a subkey of that name also exists. It then reads a value of the same name
                    // from inside that subkey.
                    string[] torreroSubKeyNames = torreroRegistryKey.GetSubKeyNames();
                    listBox1.Items.Add("torreroSubKeyNames.Length=" + torreroSubKeyNames.Length);

                    foreach (string torreroName in torreroSubKeyNames)
                    {
                        listBox1.Items.Add(torreroName);
                        if (torreroName == "validity")
                        {
                            listBox1.Items.Add("找到validity");
                            RegistryKey cntReg = torreroRegistryKey.OpenSubKey(torreroName, true);
                            object torreroV = cntReg.GetValue(torreroName);
                            torreroV.GetType();
                            listBox1.Items.Add("v.GetType()=" + torreroV.GetType());
                            listBox1.Items.Add("v=" + torreroV);
                        }
                    }
                    listBox1.Items.Add("====torreroRegistryKey.GetValueNames========");
                    string[] torreroValueNames = torreroRegistryKey.GetValueNames();
                    listBox1.Items.Add("torreroValueNames.Length=" + torreroValueNames.Length);

                    foreach (string valuename in torreroValueNames)
                    {
                        listBox1.Items.Add(valuename);
                        if (valuename == "validity")
                        {
                            listBox1.Items.Add("找到validity");

                        }
                        // Each value is shown with its runtime type: validity reads back as
                        // System.Int32 24, and textBox1 as a System.String.
                        object torrero_value = torreroRegistryKey.GetValue(valuename);
                        torrero_value.GetType();
                        listBox1.Items.Add("v2.GetType()=" + torrero_value.GetType());
                        listBox1.Items.Add("v2=" + torrero_value);
                    }

                    DateTime d2 = System.DateTime.Now;
                    listBox1.Items.Add("DateTime.Now=" + System.DateTime.Now);
                    listBox1.Items.Add("耗时=" + (d2 - d1).ToString());

                    // Ten digits: year, month, day and hour.
                    string ss = System.DateTime.Now.ToString("yyyyMMddHH");
                    listBox1.Items.Add("Date=" + ss);
                    break;
                }
            }
        }
    }
}
