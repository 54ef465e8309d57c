using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Draverio.Common;
using Draverio.Extensions.Interfaces;
using Draverio.GCode;
using Draverio.UDVs.Interfaces;


namespace OpenCNC
{
    /// <summary>
    /// The G-code extension the program runs: its panel is the G-code editor (text and grid,
    /// route, download), its main tab object the program opened, its dock layout
    /// Layout_OpenCNC.xml in the extension's folder. It adds no commands, menus, tools, docks or
    /// plug-ins: the editor's own buttons run its jobs.
    /// </summary>
    public class OpenCNCExtension : IExtension
    {
        GCodeEditor editor = new GCodeEditor();
        ExtensionDockLayout layout = new ExtensionDockLayout("Layout_OpenCNC.xml");
        GProgramContext maintabobject;

        public event PropertyChangedEventHandler PropertyChanged;

        public IAppOperation AppOperation { get; set; }

        public IExtensionObject MainTabObject
        {
            get { return maintabobject; }
        }

        /// <summary>
        /// Opens a G-code file: its program joins the editor's list, is edited, and becomes the
        /// main tab's object.
        /// </summary>
        public void Open(string filename)
        {
            var program = new GProgram(App.MC.Pro?.MC);
            program.Filename = filename;
            maintabobject = new GProgramContext(program);
            editor.CoreList.Add(maintabobject);
            editor.Core = program;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MainTabObject)));
        }

        public IList<IExtensionDockLayout> GetDockLayouts() { return new IExtensionDockLayout[] { layout }; }

        public IList<IExtensionDockAdor> GetDockAdors() { return new IExtensionDockAdor[0]; }

        public IList<IExtensionPanel> GetPanels() { return new IExtensionPanel[] { editor }; }

        public IList<IExtensionMenu> GetMenus() { return new IExtensionMenu[0]; }

        public IList<IExtensionTool> GetTools() { return new IExtensionTool[0]; }

        public IList<IPlugin> GetPlugins() { return new IPlugin[0]; }

        public void NoticeAppCultureInfo(CultureInfo ci) { }

        public void SetProjectName(string name) { }

        public void SetProjectFileName(string filename) { }

        public bool CanExecute(IExtensionCommand command) { return false; }

        public void Execute(IExtensionCommand command) { }

        /// <summary>
        /// The program closes the extension: its programs are released.
        /// </summary>
        public void AfterExited()
        {
            editor.Core = null;
            foreach (var item in editor.CoreList) item.Program.Dispose();
        }
    }
}
