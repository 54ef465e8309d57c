using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using Draverio.Common.Langs;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.UI
{
    /// <summary>
    /// Shows a command of an extension as one of the program's commands (value Extension), so
    /// menus and tool bars can place it. One wrapper is kept for each extension command; running
    /// it goes through App.MC to the extension commander, which calls the extension.
    /// </summary>
    public class ExtensionCommand2UI : MCommand
    {
        private static readonly Dictionary<IExtensionCommand, ExtensionCommand2UI> wrappers = new Dictionary<IExtensionCommand, ExtensionCommand2UI>();

        public static ExtensionCommand2UI GetOrCreate(IExtensionCommand cmd)
        {
            ExtensionCommand2UI wrapper;
            if (!wrappers.TryGetValue(cmd, out wrapper))
            {
                wrapper = new ExtensionCommand2UI(cmd);
                wrappers[cmd] = wrapper;
            }
            return wrapper;
        }

        protected ExtensionCommand2UI(IExtensionCommand cmd) : base(Enum_MUICommand.Extension)
        {
            Command = cmd;
            Icon = cmd.Icon;
            IvLang();
            cmd.CanExecuteChanged += (s, e) => IvCanExecuteChanged();
        }

        public IExtensionCommand Command { get; private set; }

        public override bool IsUsed { get { return Command.IsUsed; } }

        public override bool IsGroup { get { return Command.IsGroup; } }

        public override void IvLang()
        {
            CultureInfo ci = CultureInfo.CurrentUICulture;
            LangText = new LangText(Command.GetName(ci));
            FullName = new LangText(Command.GetFullName(ci));
            ToolTip = new LangText(Command.GetDescription(ci));
        }
    }
}
