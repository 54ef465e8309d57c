/*
 * Describes a UI element supplied by a plugin, holding the plugin and one of its UI providers.
 * Save stores each one by its Key in the Assembly and Provider attributes. Load resolves them back
 * in order: first the plugin through the application's plugin modules, then the provider through
 * that plugin's GetObject.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;


using System;
using Draverio.Common.Converters.Objects;
using System.Xml.Linq;
using System.Windows;
using System.Reflection;
using Draverio.Common.UDVs;
using Path = System.IO.Path;
using StringComparer = System.StringComparer;
using Draverio.UDVs.Interfaces;


namespace Draverio.UDVs.Objects
{
    public class UDVPluginUI : UDVObject, IUDVPluginUI
    {
        
        #region インスタンス変数
        private IPlugin plugin = null;
        private IPluginUIProvider provider = null;
        #endregion
        
        #region 公開プロパティ
         
        public IPlugin Plugin
        {
            get { return this.plugin; }
            set { IvProp0("Plugin"); this.plugin = value; IvProp1("Plugin"); }
        }
         
        public IPluginUIProvider Provider
        {
            get { return this.provider; }
            set { IvProp0("Provider"); this.provider = value; IvProp1("Provider"); }
        }
        #endregion

        public override IUDVObject Create() { return new UDVPluginUI(); }
        
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Each attribute is left out when its object is null.
            if (this.Plugin != null) xe.SetV("Assembly", this.Plugin.Key);
            if (this.Provider != null) xe.SetV("Provider", (this.Provider).Key);
        }
         
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            this.Plugin = Draverio.Common.App.MC.Plugins.GetModule(xe.GetV("Assembly"))?.ExternalPlugin;
            // Provider depends on Plugin being resolved on the line above. An unresolved plugin,
            // or an object that is not an IPluginUIProvider, leaves Provider null.
            this.Provider = (this.Plugin?.GetObject(xe.GetV("Provider"))) as IPluginUIProvider;
        }

        #region コンストラクタ
        public UDVPluginUI() { }
        #endregion
    }
}
