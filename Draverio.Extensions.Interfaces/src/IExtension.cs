/*
 * Contract for one extension: it is handed an IAppOperation through AppOperation, exposes a main
 * tab object, and returns lists of dock layouts, adors, panels, menus, tools and IPlugin
 * instances. It is told the culture, project name and project file name. It answers CanExecute and
 * Execute for commands, raises PropertyChanged, and provides AfterExited.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.UDVs.Interfaces;
using System.Globalization;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtension : INotifyPropertyChanged
    {
        IAppOperation AppOperation { get; set; }

        IExtensionObject MainTabObject { get; }


        IList<IExtensionDockLayout> GetDockLayouts();

        IList<IExtensionDockAdor> GetDockAdors();

        IList<IExtensionPanel> GetPanels();

        IList<IExtensionMenu> GetMenus();
        
        IList<IExtensionTool> GetTools();


        IList<IPlugin> GetPlugins();

        void NoticeAppCultureInfo(CultureInfo ci);


        void SetProjectName(string name);

        void SetProjectFileName(string filename);


        bool CanExecute(IExtensionCommand command);

        void Execute(IExtensionCommand command);


        void AfterExited();
    }
}
