namespace Draverio.Dialogs
{
    /// <summary>
    /// The runner of the program's dialogs that MainCore holds beside its other runners (DR);
    /// MainCore.InitializeEvent calls InitializeEvent once the main window is up.
    /// </summary>
    public class DialogRunner
    {
        /// <summary>
        /// The dialogs hook their own events when MainCore creates them (InitializeDialogs), so
        /// nothing else is attached here.
        /// </summary>
        public void InitializeEvent()
        {
        }
    }
}
