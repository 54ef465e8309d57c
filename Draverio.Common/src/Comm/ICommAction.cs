/*
 * One queued communication step: its mode, the package to exchange, retry counts and waits around
 * sending and receiving, a timeout limit, and whether detail events fire.
 */
namespace Draverio.Common.Comm
{
    public interface ICommAction
    {
        Enum_ICommAction E { get; set; }
        ICommPackage Package { get; set; }
        int Retry { get; set; }
        int SendRetry { get; set; }
        int RecvRetry { get; set; }
        int BeforeInterval { get; set; }
        int SendInterval { get; set; }
        int RecvInterval { get; set; }
        int Interval { get; set; }
        int NextInterval { get; set; }
        int RetryInterval { get; set; }
        int TimeoutEndurance { get; set; }
        bool DetailEvent { get; set; }
    }
}
