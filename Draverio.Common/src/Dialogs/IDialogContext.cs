/*
 * Carries a dialog's message box result and an AutoResetEvent exposed as Waiter.
 */
using System.Threading;

namespace Draverio.Common.Dialogs
{
    public interface IDialogContext
    {
        MessageBoxs.Enum_MessageBoxResult MessageBoxResult { get; }
        AutoResetEvent Waiter { get; }
    }
}
