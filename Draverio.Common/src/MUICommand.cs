using System.Collections.Generic;
using Draverio.Common.Langs;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.UI
{
    /// <summary>
    /// A plain menu command of the editor (see MCommand.Create).
    /// </summary>
    public class MUICommand : MCommand
    {
        // CommandManager holds RequerySuggested handlers weakly, so the command keeps its own.
        private readonly System.EventHandler requery;

        /// <summary>
        /// Raises CanExecuteChanged whenever CommandManager suggests a requery (input, focus,
        /// InvalidateRequerySuggested), so the controls bound to the command ask App.MC again.
        /// </summary>
        public MUICommand(Enum_MUICommand _e) : base(_e)
        {
            requery = (_sender, _args) => IvCanExecuteChanged();
            System.Windows.Input.CommandManager.RequerySuggested += requery;
        }
    }

    /// <summary>
    /// An on/off menu command of the editor; the core sets IsChecked from the state it shows.
    /// </summary>
    public class MUIToggleCommand : MUICommand
    {
        private bool ischecked;

        public MUIToggleCommand(Enum_MUICommand _e) : base(_e)
        {
        }

        virtual public bool IsChecked
        {
            get => ischecked;
            set
            {
                this.ischecked = value;
                IvProp("IsChecked");
            }
        }
    }

    /// <summary>
    /// An extension's command as a menu command; one wrapper per extension command. Its texts come
    /// from the extension in the current culture, and ExtensionCommander runs it.
    /// </summary>
    public class ExtensionCommand2UI : MCommand
    {
        private static Dictionary<IExtensionCommand, ExtensionCommand2UI> wrappers = new Dictionary<IExtensionCommand, ExtensionCommand2UI>();

        public static ExtensionCommand2UI GetOrCreate(IExtensionCommand cmd)
        {
            lock (wrappers)
            {
                if (!wrappers.TryGetValue(cmd, out ExtensionCommand2UI wrapper))
                {
                    wrapper = new ExtensionCommand2UI(cmd);
                    wrappers.Add(cmd, wrapper);
                }
                return wrapper;
            }
        }

        private ExtensionCommand2UI(IExtensionCommand cmd) : base(Enum_MUICommand.Extension)
        {
            Command = cmd;
            Icon = cmd.Icon;
            IvLang();
        }

        public IExtensionCommand Command { get; }

        public override bool IsUsed => Command.IsUsed;

        public override bool IsGroup => Command.IsGroup;

        public override void IvLang()
        {
            var ci = Properties.Resources.Culture;
            LangText = new LangText(Command.GetName(ci));
            ToolTip = new LangText(Command.GetDescription(ci));
            FullName = new LangText(Command.GetFullName(ci));
        }
    }

    /// <summary>
    /// An extension's on/off command as a menu command; IsChecked is the extension's state.
    /// </summary>
    public class ExtensionToggleCommand2UI : MUIToggleCommand
    {
        private static Dictionary<IExtensionToggleCommand, ExtensionToggleCommand2UI> wrappers = new Dictionary<IExtensionToggleCommand, ExtensionToggleCommand2UI>();

        public static ExtensionToggleCommand2UI GetOrCreate(IExtensionToggleCommand cmd)
        {
            lock (wrappers)
            {
                if (!wrappers.TryGetValue(cmd, out ExtensionToggleCommand2UI wrapper))
                {
                    wrapper = new ExtensionToggleCommand2UI(cmd);
                    wrappers.Add(cmd, wrapper);
                }
                return wrapper;
            }
        }

        private ExtensionToggleCommand2UI(IExtensionToggleCommand cmd) : base(Enum_MUICommand.Extension)
        {
            Command = cmd;
            Icon = cmd.Icon;
            IvLang();
        }

        public IExtensionToggleCommand Command { get; }

        public override bool IsUsed => Command.IsUsed;

        public override bool IsGroup => Command.IsGroup;

        public override bool IsChecked => Command.IsChecked;

        public override void IvLang()
        {
            var ci = Properties.Resources.Culture;
            LangText = new LangText(Command.GetName(ci));
            ToolTip = new LangText(Command.GetDescription(ci));
            FullName = new LangText(Command.GetFullName(ci));
        }
    }
}
