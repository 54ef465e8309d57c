/*
 * Describes a plugin package and the menu command that launches it. UDVPlugin starts with the file
 * name and the application's version. LoadUDVFile then fills the version, names, comments, icon
 * and Independent flag from the UDVProject section of an XML project file. UDVPluginCommand copies
 * a plugin's icon once and its texts on each UpdateLanguage call, and UDVPluginLoadProgress only
 * keeps the last progress value set.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Plugins;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Plugins
{
    /// <summary>
    /// 插件对象
    /// </summary>
    public partial class UDVPlugin : IUDVPlugin
    {
        public UDVPlugin(string _filename)
        {
            filename = _filename;
            // This version stays the default until a Version element in the file replaces it.
            version = App.Version_App;
        }

        #region FIELDS

        /// <summary>
        /// 文件名.
        /// </summary>
        private string filename;
        /// <summary>
        /// 版本.
        /// </summary>
        private Common.Version version;
        private string name;
        private string name_en;
        private string comment;
        private string comment_en;
        private ImageSource icon;
        private bool independent;

        #endregion FIELDS

        /// <summary>
        /// Reads the plugin package (UDVPlugin.SR3.cs, with the SR3 project loader of 017).
        /// </summary>
        public void Load()
        {
            LoadPackage();
        }

        /// <summary>
        /// Partial method: if no other part of the class implements it, the call in Load is removed
        /// and Load does nothing.
        /// </summary>
        partial void LoadPackage();

        public void LoadUDVFile(string filename)
        {
            // The folder holding the XML file is handed to the icon loader along with the URL.
            var unzipdir = Path.GetDirectoryName(filename);
            var xdoc = XDocument.Load(filename);
            var xroot = xdoc.Root;
            var xdefs = xroot.Element("DefaultProperties");
            // Throws a NullReferenceException when Datas or UDVProject is missing; Load passes it
            // on to its caller.
            var xdata = xroot.Element("Datas").Element("UDVProject");
            var iconurl = string.Empty;
            // Only direct children of UDVProject are read; unknown elements are skipped, and a
            // repeated element overwrites the earlier one.
            foreach (var xpro in xdata.Elements())
            {
                switch (xpro.Name.LocalName)
                {
                    case "Version":
                        version = Common.Version.Parse(xpro.Value);
                        break;

                    case "Name":
                        name = xpro.Value;
                        // The file carries a single name, so both language versions get the same
                        // text; the same holds for the comment.
                        name_en = xpro.Value;
                        break;

                    case "Comment":
                        comment = xpro.Value;
                        comment_en = xpro.Value;
                        break;

                    case "IconUrl":
                        iconurl = xpro.Value;
                        break;

                    case "Independent":
                        // bool.Parse accepts only true or false, ignoring case and surrounding
                        // spaces, and throws on anything else, which ends the read with the fields
                        // set so far.
                        independent = bool.Parse(xpro.Value);
                        break;

                    default:
                        break;
                }
            }

            //icon
            App.MW.DispatcherInvoke(() =>
            {
                // The ImageSource is created through the main window's dispatcher; an empty
                // iconurl is passed when the file has no IconUrl element.
                this.icon = UDVProject.LoadIconFromUrl(iconurl, unzipdir);
            });

        }
        #region IPLUGIN

        public string Filename { get => filename; set => filename = value; }
        public Common.Version Version { get => version; set => version = value; }
        public string Name => name;
        public string Name_En => name_en;
        public string Comment => comment;
        public string Comment_En => comment_en;
        public ImageSource Icon => icon;
        public bool Independent => independent;
        #endregion IPLUGIN

    }

    /// <summary>
    /// 插件命令
    /// </summary>
    public class UDVPluginCommand : Common.UI.MCommand
    {
        public UDVPluginCommand(IUDVPlugin _plugin) : base(Common.UI.Enum_MUICommand.UDV_ExecutePlugin)
        {
            this.plugin = _plugin;

            // The icon is taken once here, so a later change to the plugin's Icon does not reach
            // the command.
            this.Icon = plugin.Icon;

            UpdateLanguage();
        }



        private IUDVPlugin plugin;

        public IUDVPlugin Plugin
        {
            get
            {
                return plugin;
            }
        }

        public void UpdateLanguage()
        {
            // A Lang of 1 selects Name and Comment, and any other value selects the _En texts;
            // call this again after a language switch to refresh the label, full name and tooltip.
            if (App.LS.Lang == 1)
            {
                this.LangText = new Common.Langs.LangText(plugin.Name);
                this.FullName = new Common.Langs.LangText(plugin.Name);
                this.ToolTip = new Common.Langs.LangText(plugin.Comment);
            }
            else
            {
                this.LangText = new Common.Langs.LangText(plugin.Name_En);
                this.FullName = new Common.Langs.LangText(plugin.Name_En);
                this.ToolTip = new Common.Langs.LangText(plugin.Comment_En);

            }
        }
    }

    public class UDVPluginLoadProgress : Common.IProjectWritableProgress
    {
        private double value;

        public double GetValue()
        {
            return value;
        }

        public void SetValue(double value)
        {
            this.value = value;
        }
    }
}
