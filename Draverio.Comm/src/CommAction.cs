/*
 * Holds the settings for one communication step: which action to take (Send by default), the
 * package it runs, and its retry counts and wait times in milliseconds. Each setting is a private
 * field with a default and is read and changed through a matching property that stores the value
 * as given, with no range checks. Only the package must be supplied up front, through the
 * constructor. Nothing here runs the communication; it only carries these values for whatever
 * reads them through ICommAction.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm
{
    public class CommAction : ICommAction
    {
        /// <summary>
        /// Starts as Send, so a new action sends until E is set to another value.
        /// </summary>
        Enum_ICommAction e = Enum_ICommAction.Send; //通信動作
        ICommPackage package; //通信パッケージ

        /// <summary>
        /// Overall retry count, default 5, kept apart from the separate send and receive counts
        /// below; Retry stores zero or negative values unchanged.
        /// </summary>
        int retry = 5; //試行回数

        /// <summary>
        /// Send and receive retries each default to 1 and are set independently of each other and
        /// of retry.
        /// </summary>
        int sendretry = 1; //送信試行回数
        int recvretry = 1; //受信試行回数

        /// <summary>
        /// All the wait times below default to 0 ms, and their setters accept any int, including
        /// negative values.
        /// </summary>
        int beforeinterval = 0; //通信前処理待機時間[ms]
        int sendinterval = 0; //送信後待機時間[ms]
        int recvinterval = 0; //受信後待機時間[ms]

        /// <summary>
        /// Interval waits before the step starts and nextinterval after it ends, while
        /// beforeinterval covers the preparation done before communicating.
        /// </summary>
        int interval = 0; //通信開始前待機時間[ms]
        int nextinterval = 0; //通信終了後待機時間[ms]
        /// <summary>
        /// RetryInterval has no unit in its summary, but it is grouped with the other [ms] waits.
        /// </summary>
        int retryinterval = 0; //リトライ時間[ms]
        /// <summary>
        /// Timeout endurance count, default 3; like the other counts it is stored without
        /// validation.
        /// </summary>
        int timeoutendurance = 3; //タイムアウト耐久回数

        /// <summary>
        /// Off by default, so detailed events are reported only when DetailEvent is set to true.
        /// </summary>
        bool detailevent = false; //詳細イベントの有無

        /// <summary>
        /// The package is stored without a null check and can be replaced later through Package;
        /// every other setting keeps its default until set.
        /// </summary>
        public CommAction(ICommPackage _package)
        {
            this.package = _package;
        }

        /// <summary>
        /// 通信種類を設定、取得します
        /// </summary>
        public Enum_ICommAction E
        {
            get
            {
                return this.e;
            }
            set
            {
                this.e = value;
            }
        }
        /// <summary>
        /// 通信パッケージを設定、取得します
        /// </summary>
        public ICommPackage Package
        {
            get
            {
                return this.package;
            }
            set
            {
                this.package = value;
            }
        }
        /// <summary>
        /// リトライ回数を設定、取得します
        /// </summary>
        public int Retry
        {
            get
            {
                return this.retry;
            }
            set
            {
                this.retry = value;
            }
        }
        /// <summary>
        /// 送信リトライ回数を設定、取得します
        /// </summary>
        public int SendRetry
        {
            get
            {
                return this.sendretry;
            }
            set
            {
                this.sendretry = value;
            }
        }
        /// <summary>
        /// 受信リトライ回数を設定、取得します
        /// </summary>
        public int RecvRetry
        {
            get
            {
                return this.recvretry;
            }
            set
            {
                this.recvretry = value;
            }
        }
        /// <summary>
        /// 処理前待機時間を設定、取得します[ms]
        /// </summary>
        public int BeforeInterval
        {
            get
            {
                return this.beforeinterval;
            }
            set
            {
                this.beforeinterval = value;
            }
        }
        /// <summary>
        /// 送信後待機時間を設定、取得します[ms]
        /// </summary>
        public int SendInterval
        {
            get
            {
                return this.sendinterval;
            }
            set
            {
                this.sendinterval = value;
            }
        }
        /// <summary>
        /// 受信後待機時間を設定、取得します[ms]
        /// </summary>
        public int RecvInterval
        {
            get
            {
                return this.recvinterval;
            }
            set
            {
                this.recvinterval = value;
            }
        }
        /// <summary>
        /// 待機時間を設定、取得します[ms]
        /// </summary>
        public int Interval
        {
            get
            {
                return this.interval;
            }
            set
            {
                this.interval = value;
            }
        }
        /// <summary>
        /// パッケージ終了後待機時間を設定、取得します[ms]
        /// </summary>
        public int NextInterval
        {
            get
            {
                return this.nextinterval;
            }
            set
            {
                this.nextinterval = value;
            }
        }
        /// <summary>
        /// リトライ時の待機時間を設定、取得します
        /// </summary>
        public int RetryInterval
        {
            get
            {
                return this.retryinterval;
            }
            set
            {
                this.retryinterval = value;
            }
        }
        /// <summary>
        /// タイムアウト耐久回数を設定、取得します
        /// </summary>
        public int TimeoutEndurance
        {
            get
            {
                return this.timeoutendurance;
            }
            set
            {
                this.timeoutendurance = value;
            }
        }
        /// <summary>
        /// 詳細イベントの有無を設定、取得します
        /// </summary>
        public bool DetailEvent
        {
            get
            {
                return this.detailevent;
            }
            set
            {
                this.detailevent = value;
            }
        }
    }
}
