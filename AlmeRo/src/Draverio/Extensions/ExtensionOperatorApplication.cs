/*
 * Carries out an extension's requests against the application's main window and core objects. Each
 * method casts the global App.MW to MainWindow, and App.MC or its Exts to their concrete types,
 * then sets a property or calls a method there. The casts throw if those globals hold another
 * type. Close clears the window's extension and also clears both the current extension and the
 * current preload info on the manager.
 */
using Draverio.Core;
using Draverio.Extensions.Interfaces;
using System.Windows;

namespace Draverio.Extensions
{
    public class ExtensionOperatorApplication : IAppOperation
    {
        public void SetLayout(IExtensionDockLayout layout)
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            // The layout is paired with whatever CurrentPreloadInfo the manager holds at the time
            // of the call.
            mw.widget.DockStatus = new View.Mains.Windows.ExtensionDockStatus(Common.App.MC.Exts.CurrentPreloadInfo, layout);
        }
        public void ShowAdornator(IExtensionDockAdor ador)
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.DockShow(ador.DockID);
        }
        public void ShowDialog(IExtensionDialog dialog)
        {
            ExtensionDialog ed = new ExtensionDialog();
            ed.Core = dialog;
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.DialogEnter(ed, true);
        }
        public void ShowObject(IExtensionObject obj)
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.MainTab.Item_Show(obj);
        }

        public void ShowMenuTab(int tabindex)
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.widget.MenuBar.SelectedIndex = tabindex;
        }
        public void ChangeTitle(string newtitle)
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.Title = newtitle;
        }

        public void Close(IExtension ext)
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.Extension = null;
            ExtensionManager emgr = (ExtensionManager)Common.App.MC.Exts;
            // Setting Current to null goes through _SetCurrent, so the closing extension gets
            // AfterExited and has its AppOperation cleared.
            emgr.Current = null;
            emgr.CurrentPreloadInfo = null;
        }

        public void EnterFullScreen(IExtensionObject obj)
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.FullExecutedEXT = obj;
            // LeaveFullScreen resets these same two properties in the same order.
            mw.IsFullScreenMaximize = true;
        }
        public void LeaveFullScreen()
        {
            MainWindow mw = (MainWindow)Common.App.MW;
            mw.FullExecutedEXT = null;
            mw.IsFullScreenMaximize = false;
        }

        public void BuildProject(string devicename)
        {
            var dev = Core.Programs.Devices.Device.Get(devicename);

            // A new Project replaces mc.Pro before its Device is set and InitializePlane runs.
            Project pro = new Project();
            MainCore mc = (MainCore)Common.App.MC;
            mc.Pro = pro;
            pro.Device = dev;
            pro.InitializePlane();
        }
    }
}
