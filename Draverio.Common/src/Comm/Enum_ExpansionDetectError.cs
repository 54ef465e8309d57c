namespace Draverio.Common.Comm
{
    /// <summary>
    /// Result of module detection; the controller may need to be switched out of run mode and back.
    /// </summary>
    public enum Enum_ExpansionDetectError
    {
        Ok,
        CommunicationFailed,
        CannotSwitchStop,
        CannotSwitchRun,
        CannotGetExpansionMessage,
        Iap,
        /// <summary>
        /// The controller reports an error state and cannot be queried.
        /// </summary>
        PlcUnavailable,
    }
}
