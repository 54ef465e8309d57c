namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通訊アクションイベントです。
    /// </summary>
    public enum Enum_CommActionEvent
    {
        /// <summary>
        /// 送信開始。
        /// int:送信長さ。
        /// </summary>
        SendBegin,
        /// <summary>
        /// 送信中。
        /// int:送信済サイズ。
        /// </summary>
        SendExecuting,
        /// <summary>
        /// 送信成功。
        /// </summary>
        SendSuccess,
        /// <summary>
        /// 送信失敗。
        /// Enum_CommError:エラーコード。
        /// </summary>
        SendFailed,
        /// <summary>
        /// 受信開始。
        /// int:受信長さ。
        /// </summary>
        ReceiveBegin,
        /// <summary>
        /// 受信中。
        /// int:受信済サイズ。
        /// </summary>
        ReceiveExecuting,
        /// <summary>
        /// 受信成功。
        /// </summary>
        ReceiveSuccess,
        /// <summary>
        /// 受信失敗。
        /// Enum_CommError:エラーコード。
        /// </summary>
        ReceiveFailed,
        /// <summary>
        /// 成功。
        /// </summary>
        Success,
        /// <summary>
        /// 中止。
        /// Enum_CommError:エラーコード。
        /// </summary>
        Failed,
        SendBefore = SendBegin,
        SendAfter = SendSuccess,
        SendRetryFail = SendFailed,
        RecvBefore = ReceiveBegin,
        RecvAfter = ReceiveSuccess,
        RetryFail = ReceiveFailed,
        ActionSuc = Success,
        ReTryTimeOut = Failed,
        /// <summary>
        /// One send done, before its reply is read.
        /// </summary>
        OneAction,
        /// <summary>
        /// The action is over (after ActionSuc).
        /// </summary>
        ActionEnd,
    }
}
