/*
 * Keeps the loaded plugins and, in step with them, one launch command per plugin, plus the plugin
 * modules by assembly key and a cache of reflected properties. Any change to the Plugins list is
 * handled on the main window's dispatcher. It raises PluginsChanged and then edits PluginCommands
 * so that index i holds the command for plugin i, which in turn raises PluginCommandsChanged. The
 * lists and dictionaries are handed out live through the interface properties, so callers edit
 * them directly.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Plugins;
using Draverio.Common.UI;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Modules;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;

namespace Draverio.UDVs.Plugins
{
    /// <summary>
    /// 用户定义插件管理器
    /// </summary>
    public class UDVPluginsManager : IUDVPluginsManager
    {
        public UDVPluginsManager()
        {
            this.plugins = new ObservableCollection<IUDVPlugin>();
            this.plugincommands = new ObservableCollection<IMCommand>();
            this.executingplugins = new Dictionary<IUDVPlugin, Common.UDVs.IUDVProject>();
            this.modules = new Dictionary<string, UDVModule>();
            this.publicpropinfolists = new Dictionary<Type, IList<PropertyInfo>>();
            // Subscribed in the constructor so that even the first Add to Plugins produces a
            // matching command.
            plugins.CollectionChanged += OnPluginsCollectionChanged;
            plugincommands.CollectionChanged += OnPluginCommandsCollectionChanged;
        }
        #region FIELDS

        /// <summary>
        /// 已经载入的UPlugin插件。每加载一个工程，进行一次覆盖。
        /// </summary>
        private ObservableCollection<IUDVPlugin> plugins;

        /// <summary>
        /// 插件命令列表。
        /// </summary>
        private ObservableCollection<IMCommand> plugincommands;

        /// <summary>
        /// 加载完毕的插件及其对应工程，用于工程关闭后的插件覆位。
        /// </summary>
        private Dictionary<IUDVPlugin, Common.UDVs.IUDVProject> executingplugins;

        /// <summary>
        /// 键为程序集的key，值为模块。
        /// </summary>
        private Dictionary<string, UDVModule> modules;

        /// <summary>
        /// 缓存，标注了自定义特性的属性列表。
        /// </summary>
        private Dictionary<Type, IList<PropertyInfo>> publicpropinfolists;

        #endregion FIELDS

        #region EVENTS

        public event NotifyCollectionChangedEventHandler PluginsChanged;

        public event NotifyCollectionChangedEventHandler PluginCommandsChanged;

        public event NotifyCollectionChangedEventHandler ExecutingPluginsChanged;
        #endregion EVENTS

        #region FUNC

        /// <summary>
        /// Plugins are added loaded (their adder calls Load first and lists only a plugin that
        /// loaded); the UI work is dispatched.
        /// </summary>
        private void OnPluginsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            App.MW.DispatcherInvoke(() =>
            {
                PluginsChanged?.Invoke(this, e);

                #region PluginCommands 修改。

                // A Reset carries no item lists, so the commands are rebuilt from the current
                // plugins.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    //全部重建。
                    plugincommands.Clear();
                    foreach (var plugin in plugins)
                    {
                        var command = new UDVPluginCommand(plugin);
                        plugincommands.Add(command);
                    }

                }
                else
                {
                    //根据具体情况修改。
                    if (e.OldItems != null)
                    {
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            // Removing at the same index each time works because later commands
                            // shift down; removing two plugins from index 3 removes commands 3 and
                            // 4.
                            plugincommands.RemoveAt(e.OldStartingIndex);
                        }
                    }
                    // A Replace or Move fills both OldItems and NewItems, so it is handled as the
                    // removal above followed by this insertion.
                    if (e.NewItems != null)
                    {
                        // Inserting in reverse at one index keeps the new order: adding A and B at
                        // index 2 inserts B at 2, then A at 2, giving A, B.
                        for (int i = e.NewItems.Count - 1; i >= 0; i--)
                        {
                            var command = new UDVPluginCommand(e.NewItems[i] as IUDVPlugin);
                            plugincommands.Insert(e.NewStartingIndex, command);
                        }
                    }
                }

                #endregion PluginCommands 修改。

            });
        }
        private void OnPluginCommandsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            App.MW.DispatcherInvoke(() =>
            {
                PluginCommandsChanged?.Invoke(this, e);

            });
        }

        public IEnumerable<IUDVModule> GetModules()
        {
            return this.modules.Values;
        }

        /// <summary>
        /// Returns null for a null or empty key and for a key with no module.
        /// </summary>
        public IUDVModule GetModule(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            UDVModule module = null;
            this.modules.TryGetValue(key, out module);
            return module;
        }

        /// <summary>
        /// Collects the properties of obj's runtime type that carry PluginPropertyPublicAttribute
        /// and caches the list per type, so reflection runs once per type. A null obj gets a fresh,
        /// uncached empty list.
        /// </summary>
        public IList<PropertyInfo> GetPublicPropertyInfos(object obj)
        {
            if (obj == null)
            {
                return new List<PropertyInfo>();
            }

            var type = obj.GetType();
            IList<PropertyInfo> props = null;
            if (publicpropinfolists.TryGetValue(type, out props))
            {
                // The cached list itself is returned, so a caller that edits it changes the result
                // of later calls for that type.
                return props;
            }
            else
            {
                props = new List<PropertyInfo>();
                // The empty list is cached before it is filled, and the loop below fills that same
                // instance.
                publicpropinfolists.Add(type, props);
            }

            foreach (var prop in type.GetRuntimeProperties())
            {
                if (prop.GetCustomAttribute<PluginPropertyPublicAttribute>() != null)
                {
                    props.Add(prop);
                }
            }
            return props;

        }
        #endregion FUNC

        #region INTERFACE

        public IList<IUDVPlugin> Plugins
        {
            get { return this.plugins; }
        }

        public IList<IMCommand> PluginCommands
        {
            get
            {
                return this.plugincommands;
            }
        }

        public IDictionary<IUDVPlugin, Common.UDVs.IUDVProject> ExecutingPlugins
        {
            get
            {
                return this.executingplugins;
            }
        }

        public IDictionary<string, UDVModule> Modules
        {
            get
            {
                return modules;
            }
        }

        public IDictionary<Type, IList<PropertyInfo>> PublicPropInfoLists => publicpropinfolists;

        #endregion INTERFACE

    }
}
