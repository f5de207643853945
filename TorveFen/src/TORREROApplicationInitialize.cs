/*
 * Adds a custom menu once AutoCAD's ribbon starts initializing items, by subscribing to the
 * component manager when the extension loads.
 */
using Autodesk;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using MenuTools;


namespace TorveFen
{
    class TORREROApplicationInitialize : IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {
            ComponentManager.ItemInitialized += ComponentManager_ItemInitialized;
        }

        private void ComponentManager_ItemInitialized(object sender, RibbonItemEventArgs e)
        {
            // Unsubscribing first makes the handler run only once, so the menu is added a single
            // time.
            ComponentManager.ItemInitialized -= ComponentManager_ItemInitialized;
            CUITools.AddMenu();
        }

        void IExtensionApplication.Terminate() { }
    }
}
