/*
 * Plugin contracts. A manager exposes the loaded plugins and the commands they add, and looks up
 * modules either all together or by key. It also lists the public properties of any object, and
 * raises collection-change events for plugins and commands separately. Each plugin carries file,
 * version, name, comment and icon metadata in two languages and is brought in through Load. A
 * module pairs a key and name with its assembly and an external IPlugin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.UI;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.UDVs.Plugins
{
    public interface IUDVModule
    {
        #region Interface Members

        string Key { get; }
        string Name { get; }

        Assembly Assembly { get; }
        IPlugin ExternalPlugin { get; }

        #endregion
    }

    public interface IUDVPlugin
    {
        #region Interface Members

        string Filename { get; set; }
        Version Version { get; set; }
        string Name { get; }
        string Name_En { get; }
        string Comment { get; }
        string Comment_En { get; }
        ImageSource Icon { get; }
        bool Independent { get; }
        void Load();

        #endregion
    }

    public interface IUDVPluginsManager
    {
        #region Interface Members

        IList<IUDVPlugin> Plugins { get; }
        IList<IMCommand> PluginCommands { get; }
        IEnumerable<IUDVModule> GetModules();
        /// <summary>
        /// Single-module lookup by the same Key that each IUDVModule exposes.
        /// </summary>
        IUDVModule GetModule(string key);
        IList<PropertyInfo> GetPublicPropertyInfos(object obj);
        event NotifyCollectionChangedEventHandler PluginsChanged;
        event NotifyCollectionChangedEventHandler PluginCommandsChanged;

        #endregion
    }
}
