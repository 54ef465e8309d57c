using System.Collections.Generic;
using System.Globalization;
using Draverio.Common.Langs;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The wrapper of an extension's on/off command: an on/off command of the program (menus make it
    /// checkable), whose checked state is the extension command's, read anew each time. It is no
    /// <see cref="ExtensionCommand2UI"/>, so the extension commander runs it once.
    /// </summary>
    public class ExtensionToggleCommand2UI : MUIToggleCommand
    {
        private static readonly Dictionary<IExtensionToggleCommand, ExtensionToggleCommand2UI> wrappers = new Dictionary<IExtensionToggleCommand, ExtensionToggleCommand2UI>();

        public static ExtensionToggleCommand2UI GetOrCreate(IExtensionToggleCommand cmd)
        {
            ExtensionToggleCommand2UI wrapper;
            if (!wrappers.TryGetValue(cmd, out wrapper))
            {
                wrapper = new ExtensionToggleCommand2UI(cmd);
                wrappers[cmd] = wrapper;
            }
            return wrapper;
        }

        private ExtensionToggleCommand2UI(IExtensionToggleCommand cmd) : base(Enum_MUICommand.Extension)
        {
            Command = cmd;
            Icon = cmd.Icon;
            IvLang();
            cmd.CanExecuteChanged += (s, e) => IvCanExecuteChanged();
        }

        public IExtensionToggleCommand Command { get; private set; }

        public override bool IsUsed { get { return Command.IsUsed; } }

        public override bool IsGroup { get { return Command.IsGroup; } }

        public override bool IsChecked { get { return Command.IsChecked; } }

        public override void IvLang()
        {
            CultureInfo ci = CultureInfo.CurrentUICulture;
            LangText = new LangText(Command.GetName(ci));
            FullName = new LangText(Command.GetFullName(ci));
            ToolTip = new LangText(Command.GetDescription(ci));
        }
    }
}
