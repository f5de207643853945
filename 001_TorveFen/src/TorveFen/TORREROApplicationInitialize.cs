using Autodesk.AutoCAD.Runtime;
namespace TorveFen
{
    internal class TORREROApplicationInitialize: IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {
            // The ribbon may not exist yet during Initialize, so menu creation waits until a
            // ribbon item finishes initializing.
            Autodesk.Windows.ComponentManager.ItemInitialized += ComponentManager_ItemInitialized;
            
        }
        private void  ComponentManager_ItemInitialized(object sender, Autodesk.Windows.RibbonItemEventArgs e)
        {
            // Unsubscribing first makes AddMenu run only once, not for every later ribbon item.
            Autodesk.Windows.ComponentManager.ItemInitialized -= ComponentManager_ItemInitialized;
            MenuTools.CUITools.AddMenu();
        }

        void IExtensionApplication.Terminate()
        {
        }
    }
}
