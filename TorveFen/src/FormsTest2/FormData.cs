using TorveFen;
using ClassLibrary1;
using System.Collections.Generic;
using System.IO;

namespace FormsTest2
{
    /// <summary>
    /// Process-wide mutable state shared by all forms; every field is static, so changes made by
    /// one form are seen by all others until the host process ends.
    /// </summary>
    public static class FormData
    {
        public const string appName = "TORRERO_Printer";
        /// <summary>
        /// These paths are fixed when the class is first touched, so later changes to
        /// PathInfo.TORREROPath do not move them.
        /// </summary>
        public static string acConfigPath = Path.Combine(PathInfo.TORREROPath, "Config.ini");
        public static string acFramePath = Path.Combine(PathInfo.TORREROPath, "Frame.db");
        public static List<Frame> acFrames = new List<Frame>();
        public static acConfigInfo configInfo = new TorveFen.acConfigInfo();
        public static List<PrintInfo> acSheetInfos = new List<PrintInfo>();
        public static string framePath = Path.Combine(PathInfo.TORREROPath, "FrameData");
        public static string TORREROPlotterPath = Path.Combine(PathInfo.TORREROPath, "Plotters");
        /// <summary>
        /// Starts false on each load; nothing here persists it.
        /// </summary>
        public static bool isLogin = false;
    }
}
