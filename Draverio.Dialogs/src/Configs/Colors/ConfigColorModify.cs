/*
 * Pairs a color usage and a status, both fixed at construction, with a color value behind the
 * IConfigColorModify contract.
 */
namespace Draverio.Dialogs.Configs.Colors
{
    public class ConfigColorModify : Draverio.Common.Configs.Colors.IConfigColorModify
    {
        private Draverio.Common.Configs.Colors.IConfigColorUsage usage;

        private Draverio.Common.Configs.Colors.IConfigColorStatus status;

        private Draverio.Common.UI.Colors.ColorUnit color;

        public ConfigColorModify(Draverio.Common.Configs.Colors.IConfigColorUsage _usage, Draverio.Common.Configs.Colors.IConfigColorStatus _status, Draverio.Common.UI.Colors.ColorUnit _color)
        {
            this.usage = _usage;
            this.status = _status;
            this.color = _color;
        }

        public Common.Configs.Colors.IConfigColorUsage Usage
        { get { return this.usage; } }

        public Common.Configs.Colors.IConfigColorStatus Status
        { get { return this.status; } }

        /// <summary>
        /// Color is the only settable member, and setting it raises no change notification. Usage
        /// and status identify the entry and stay as constructed.
        /// </summary>
        public Common.UI.Colors.ColorUnit Color
        {
            get { return this.color; }
            set { this.color = value; }
        }
    }
}
