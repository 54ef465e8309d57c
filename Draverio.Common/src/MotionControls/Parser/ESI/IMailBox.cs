using System;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka SIInfo, ESCSyncManager, MailboxTransfer, MailboxInfo
    /// </summary>
    public interface IMailBox : IDisposable, ICloneable
    {
        /// <summary>
        /// Settable, unlike the other mailbox fields, so this flag can change after loading.
        /// </summary>
        bool DataLinkLayer { get; set; }

        // Communication Method via MailBox
        ICoEType CoE { get; }
    }
}
#pragma warning restore
