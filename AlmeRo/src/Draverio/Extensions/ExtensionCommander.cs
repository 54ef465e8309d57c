/*
 * Routes extension commands from the UI to whichever extension is current in App.MC.Exts. Both the
 * plain and the toggle command wrapper are unwrapped to their Command and handed to that
 * extension. When no extension is current, nothing runs and CanExecute reports false.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Extensions.Interfaces;

using System.Windows.Controls;
using System.Windows;

namespace Draverio.Extensions
{
    public class ExtensionCommander : IMCommander
    {
        /// <summary>
        /// Any command that is neither wrapper type is reported as not executable.
        /// </summary>
        public bool CanExecute(IMCommand cmd)
        {
            if (cmd is ExtensionCommand2UI)
            {
                ExtensionCommand2UI extc = (ExtensionCommand2UI)cmd;
                IExtension ext = App.MC.Exts.Current;
                if (ext == null) return false;
                return ext.CanExecute(extc.Command);
            }
            else if (cmd is ExtensionToggleCommand2UI)
            {
                ExtensionToggleCommand2UI exttc = (ExtensionToggleCommand2UI)cmd;
                IExtension ext = App.MC.Exts.Current;
                if (ext == null) return false;
                return ext.CanExecute(exttc.Command);
            }
            return false;
        }

        /// <summary>
        /// Unlike CanExecute, no availability check is made here, so the extension's Execute is
        /// called directly.
        /// </summary>
        public void Execute(IMCommand cmd)
        {
            if (cmd is ExtensionCommand2UI)
            {
                ExtensionCommand2UI extc = (ExtensionCommand2UI)cmd;
                IExtension ext = App.MC.Exts.Current;
                if (ext == null) return;
                ext.Execute(extc.Command);
            }
            if(cmd is ExtensionToggleCommand2UI)
            {
                ExtensionToggleCommand2UI exttc = (ExtensionToggleCommand2UI)cmd;
                IExtension ext = App.MC.Exts.Current;
                if (ext == null) return;
                ext.Execute(exttc.Command);
            }
        }
    }
}
