/*
 * Static helpers that find the host's printer folders and copy printer files. The PC3, PMP and
 * plot style properties each read a semicolon-separated path list from the host's preferences
 * through a Get*Path method. They then split the list and test each entry with Directory.Exists.
 * Other members give this library's folder, the temp folder and a fixed plotters folder, test
 * whether a file is locked, and copy files matching a pattern between folders.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using System.IO;
using System.Windows.Forms;

using Acap = Autodesk.AutoCAD.ApplicationServices.Application;

namespace ClassLibrary1
{
    public static class PathInfo
    {
        static string _tempPath = string.Empty;
        static string GetCurrentPath()
        {
            // Gives the folder of this assembly's first module, which is the folder this library
            // was loaded from.
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        }
        public static string GetFramePath()
        {
            return FormsTest2.FormData.acFramePath;
        }

        public static string TempPath
        {
            get => Path.GetTempPath();
        }

        public static string TORREROPath
        {
            get => GetCurrentPath();
        }

        //判断文件是否被打开
        public static bool IsFileInUse(string filePath)
        {
            try
            {
                // FileShare.None makes the open fail while any other handle is open on the file;
                // exceptions that are not IOException, such as access denied, pass to the caller.
                using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    stream.Close();
                }
            }
            // A missing file or folder is not in use.
            catch (IOException e) when (!(e is FileNotFoundException || e is DirectoryNotFoundException))
            {
                return true;
            }

            return false;
        }


        public static string CADPC3FilePath
        {
            get
            {
                var paths = GetPC3Path(Acap.Preferences);
                var pathArray = paths.Split(';');
                // Returns the first entry that exists, so for "X;Y" where only Y exists the result
                // is Y; if none exists the result is empty.
                for (int i = 0; i < pathArray.Length; i++)
                {
                    if (Directory.Exists(pathArray[i]))
                    {
                        return pathArray[i];
                    }
                }
                return string.Empty;
            }

        }

        public static string[] PC3FilePaths
        {
            get
            {
                var myPC3Path = GetPC3Path(Acap.Preferences);
                var pathArr = myPC3Path.Split(';');
                for (int j = 0; j < pathArr.Length; j++)
                {
                    // Missing entries are blanked rather than removed, so the array keeps one slot
                    // for each configured entry.
                    if (!Directory.Exists(pathArr[j]))
                        pathArr[j] = string.Empty;
                }
                return pathArr;
            }
        }


        public static string[] PMPPath
        {
            get
            {
                var pmpPath = GetPMPPath(Acap.Preferences);
                var pathArr = pmpPath.Split(';');
                for (int j = 0; j < pathArr.Length; j++)
                {
                    if (!Directory.Exists(pathArr[j]))
                        pathArr[j] = string.Empty;
                }
                return pathArr;
            }
        }

        public static string[] PlotStyleSheetPaths
        {
            get
            {
                var myCtbPath = GetPlotStyleSheetPath(Acap.Preferences);
                var pathArr = myCtbPath.Split(';');
                for (int j = 0; j < pathArr.Length; j++)
                {
                    if (!Directory.Exists(pathArr[j]))
                        pathArr[j] = string.Empty;
                }
                return pathArr;
            }
        }

        /// <summary>
        /// 获取*.pmp文件路径
        /// </summary>
        /// <param name="acadPreferences">AutoCAD配置界面Preferences(参数)</param>
        public static string GetPMPPath(dynamic acadPreferences)
        {
            // Files and its path properties are bound late, at run time, so a preferences object
            // without them throws then rather than at compile time.
            dynamic filesArr = acadPreferences.Files;
            return (string)(filesArr.PrinterDescPath);
        }
        /// <summary>
        /// 获取PlotStyleSheet .ctb路径
        /// </summary>
        public static string GetPlotStyleSheetPath(dynamic acadPreferences)
        {
            dynamic filesArr = acadPreferences.Files;
            return (string)(filesArr.PrinterStyleSheetPath);
        }


        /// <summary>
        /// 获取*.pc3文件路径
        /// </summary>
        public static string GetPC3Path(dynamic acadPreferences)
        {
            dynamic filesArr = acadPreferences.Files;
            return (string)(filesArr.PrinterConfigPath);
        }


        #region 文件操作

        public static bool CopyFileTo(this string sourceDir, string targetDir, string extension)
        {
            try
            {
                //1）从原始文件夹中复制出文件夹中的ctb文件名
                var ctbFilePaths = Directory.EnumerateFiles(sourceDir, extension);  //ctb文件路径

                foreach (var ctbFile in ctbFilePaths)
                {
                    var foldFilesName = Path.Combine(targetDir, Path.GetFileName(ctbFile));
                    // A file of the same name already in targetDir is overwritten.
                    File.Copy(ctbFile, foldFilesName, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure gives false, but files copied before the failure stay in targetDir.
                return false;
            }
        }

        #endregion



        /// <summary>
        /// //主程序提供的打印机配置文件路径，即CAD程序是在该路径寻找*.pc3, *.pmp和*.ctb
        /// ProgramData\Autodesk\AutoCAD 2016\plotters  存储着CAD程序的*.pc3, *.pmp和*.ctb
        /// </summary>
        public static string PlottersPath
        {
            get
            {
                var myPlottersPath = "C:\\Plotters";
                if (!Directory.Exists(myPlottersPath)) //如果不存在，则创建
                {
                    try
                    {
                        // A creation failure is ignored and the path is still returned, so callers
                        // may get a folder that does not exist.
                        Directory.CreateDirectory(myPlottersPath);
                    }
                    catch (Exception ex)
                    { }
                }
                return myPlottersPath;
            }
        }
    }




}
