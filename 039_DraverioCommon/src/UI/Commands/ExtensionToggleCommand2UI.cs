using System.Collections.Generic;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The wrapper of an extension's on/off command: an <see cref="ExtensionCommand2UI"/> whose
    /// checked state is the extension command's, read anew each time.
    /// </summary>
    public class ExtensionToggleCommand2UI : ExtensionCommand2UI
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

        private ExtensionToggleCommand2UI(IExtensionToggleCommand cmd) : base(cmd)
        {
            Command = cmd;
        }

        public new IExtensionToggleCommand Command { get; private set; }

        public bool IsChecked { get { return Command.IsChecked; } }
    }
}
