namespace Draverio.GCode.Executes
{
    /// <summary>
    /// Why an execution stopped.
    /// </summary>
    public enum GCodeErrorCode
    {
        FeedRate_Zero, StackOverflow, Unknown
    }
}
