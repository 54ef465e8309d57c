/*
 * Runs one plugin command, kept as references to the plugin and to the command object. Save stores
 * the plugin key in the Assembly attribute and the command key as the element text. Load looks the
 * module up by that key in the plugin manager, takes its ExternalPlugin and asks it for the object
 * named by the text.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Plugins;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVPluginCommandInvoke : UDVAction, IUDVPluginCommandInvoke
    {
        #region FIELDS

        private Interfaces.IPlugin plugin;

        private Interfaces.IPluginCommand command;

        #endregion FIELDS

        #region INTERFACE

        public Interfaces.IPlugin Plugin { get => plugin; set => plugin = value; }

        public Interfaces.IPluginCommand Command
        {
            get => command;
            set => command = value;

        }

        public override string XName
        {
            get
            {
                return "UDVPluginCommandInvoke";
            }
        }

        #endregion INTERFACE

        #region FUNCTION
        /// <summary>
        /// Copies the references only, so both actions then run the same command object.
        /// </summary>
        public override IUDVAction Clone()
        {
            return new UDVPluginCommandInvoke()
            {
                Plugin = this.Plugin,
                Command = this.Command
            };
        }
        public override void Invoke()
        {
            this.command?.Execute(null);
        }

        public override void Save(XElement xe)
        {
            if (!string.IsNullOrEmpty(this.plugin?.Key))
            {
                xe.SetV("Assembly", this.plugin.Key);
            }
            // Setting Value replaces the element's content with the key, or with an empty string
            // when there is no command.
            xe.Value = this.command?.Key ?? string.Empty;
        }

        public override void Load(XElement xe)
        {
            var assembly = xe.GetV("Assembly");
            var commandname = xe.Value;
            if (!string.IsNullOrEmpty(assembly))
            {
                Plugin = Common.App.MC.Plugins.GetModule(assembly)?.ExternalPlugin;
            }
            if (!string.IsNullOrEmpty(commandname))
            {
                // Runs after the Plugin lookup, so without a resolved plugin Command becomes null
                // and Invoke then does nothing.
                Command = this.Plugin?.GetObject(commandname) as Interfaces.IPluginCommand;
            }
        }

        public override void LoadInstance()
        {
        }

        #endregion FUNCTION
    }
}
