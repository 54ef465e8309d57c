/*
 * Holds plugins and plugin commands as lists and raises PluginsChanged and PluginCommandsChanged
 * with collection-change arguments; modules can be listed or found by key, and
 * GetPublicPropertyInfos returns a list of PropertyInfo for any object.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;

namespace Draverio.Common.UDVs.Plugins
{
    public interface IUDVPluginsManager
    {
        //-------- --------
        IList<IUDVPlugin> Plugins { get; }

        IList<Draverio.Common.UI.IMCommand> PluginCommands { get; }

        //-------- --------
        IEnumerable<IUDVModule> GetModules();

        IUDVModule GetModule(string key);

        IList<PropertyInfo> GetPublicPropertyInfos(object obj);

        event NotifyCollectionChangedEventHandler PluginsChanged;

        event NotifyCollectionChangedEventHandler PluginCommandsChanged;
    }
}
