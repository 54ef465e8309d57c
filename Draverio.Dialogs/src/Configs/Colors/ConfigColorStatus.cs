/*
 * Wraps a ColorStatus for the IConfigColorStatus contract.
 */
namespace Draverio.Dialogs.Configs.Colors
{
    public class ConfigColorStatus : Draverio.Common.Configs.Colors.IConfigColorStatus
    {
        private Common.UI.Colors.ColorStatus status;

        public ConfigColorStatus(Common.UI.Colors.ColorStatus _status)
        {
            this.status = _status;
        }

        /// <summary>
        /// Forwards to the wrapped status and yields null when that status is null.
        /// </summary>
        public override string ToString()
        {
            return this.status?.ToString();
        }

        public Common.UI.Colors.ColorStatus Status
        { get { return this.status; } }
    }
}
