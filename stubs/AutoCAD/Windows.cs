// Stand-in for AutoCAD's .NET API: ribbon and window helpers (Autodesk.Windows, Autodesk.AutoCAD.Windows, Autodesk.AutoCAD.Internal).
using System;

namespace Autodesk.Windows
{
    public class RibbonItemEventArgs : EventArgs { }

    public static class ComponentManager
    {
        public static event EventHandler<RibbonItemEventArgs> ItemInitialized;

        /// <summary>Stand-in hook: the host raises ItemInitialized once, as the ribbon does when it is built.</summary>
        public static void RaiseItemInitialized() => ItemInitialized?.Invoke(null, new RibbonItemEventArgs());
    }
}

namespace Autodesk.AutoCAD.Windows
{
    public enum DockSides { }
}

namespace Autodesk.AutoCAD.Internal
{
    public static class Utils { }
}
