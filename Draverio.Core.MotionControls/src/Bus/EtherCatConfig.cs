/*
 * Holds an EtherCAT master's settings and live status so views can bind to them and binary
 * serialization can save them. Each public setter passes through a protected _Set method that
 * stores the field and raises a change notice through IvProp. Both constructors create the slave
 * wrapper list and hook a handler that re-announces SlaveCount whenever it changes, and Dispose
 * unhooks and empties it. GetObjectData writes the persisted fields, and OnDeserialized reads them
 * back from _serialinfo, giving defaults where a stream lacks a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Runtime.Serialization;

using Draverio.Common;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI.ESC;
using Draverio.Core.MotionControls.Parser.ESI.ESC;

namespace Draverio.Core.MotionControls.Bus
{
    [Serializable]
    public class EtherCatConfig
        : MasterConfig, IEtherCatConfig
    {
        #region Constructor

        public EtherCatConfig(LocalBusConfig _parent)
            : base(_parent)
        {
            // Link and ESC status start in fixed initial states and are never read from a stream,
            // so the serialization constructor sets them the same way.
            linkstatus = new LinkStatus(Enum_LinkStatus.IP_ADDR_NOT_ASSIGNED);
            escstatus = new ESCStatus(Enum_ESCStatus.InitializingCtrl);
            slavewrappers = new ObservableCollection<ISlaveStatusWrapper>();
            // Because of this subscription, any change to the list makes SlaveCount raise its own
            // change notice.
            slavewrappers.CollectionChanged += OnSlaveWrappersCollectionChanged;
        }

        public override void Dispose()
        {
            base.Dispose();

            // The handler is removed before Clear, so clearing the list after the base has been
            // disposed raises no SlaveCount notice.
            slavewrappers.CollectionChanged -= OnSlaveWrappersCollectionChanged;

            slavewrappers.Clear();
        }

        #endregion

        #region Properties

        private int syncunitcycle;
        public int SyncUnitCycle
        {
            get { return syncunitcycle; }
            set { _SetSyncUnitCycle(value); }
        }

        private int delay;
        public int Delay
        {
            get { return delay; }
            set { _SetDelay(value); }
        }

        private string comment;
        public string Comment
        {
            get { return comment; }
            set { _SetComment(value); }
        }

        private bool ismonitoring;
        public bool IsMonitoring
        {
            get { return ismonitoring; }
            set { _SetIsMonitoring(value); }
        }

        private ILinkStatus linkstatus;
        public ILinkStatus LinkStatus
        {
            get { return linkstatus; }
            set { _SetLinkStatus(value); }
        }

        private IESCStatus escstatus;
        public IESCStatus EscStatus
        {
            get { return escstatus; }
            set { _SetEscStatus(value); }
        }

        private int lostcount;
        public int LostCount
        {
            get { return lostcount; }
            set { _SetLostCount(value); }
        }

        private int errorcount;
        public int ErrorCount
        {
            get { return errorcount; }
            set { _SetErrorCount(value); }
        }

        private bool enabledmc;
        public bool EnableDMC
        {
            get { return enabledmc; }
            // Unlike the other properties, this setter writes the field directly and has no
            // protected _Set counterpart, though it still raises the notice.
            set { enabledmc = value;
                IvProp("EnableDMC");
            }
        }

        #region Wrappers

        private ObservableCollection<ISlaveStatusWrapper> slavewrappers;
        /// <summary>
        /// Callers get the observable collection itself, so their adds and removes go through the
        /// CollectionChanged handler.
        /// </summary>
        public IList<ISlaveStatusWrapper> SlaveWrappers
        {
            get { return (slavewrappers); }
        }

        public int SlaveCount
        {
            get { return ( SlaveWrappers.Count()  ); }
        }

        #endregion

        #endregion

        #region Setter

        /// <summary>
        /// No setter compares old and new values, so assigning an unchanged value still raises a
        /// notice.
        /// </summary>
        protected void _SetSyncUnitCycle( int value)
        {
            syncunitcycle = value;
            IvProp("SyncUnitCycle");
        }

        protected void _SetDelay(int value)
        {
            delay = value;
            IvProp("Delay");
        }

        protected void _SetComment(string value)
        {
            comment = value;
            IvProp("Comment");
        }

        protected void _SetIsMonitoring(bool value)
        {
            ismonitoring = value;
            IvProp("IsMonitoring");
        }

        protected void _SetLinkStatus(ILinkStatus value)
        {
            linkstatus = value;
            IvProp("LinkStatus");
        }

        protected void _SetEscStatus(IESCStatus value)
        {
            escstatus = value;
            IvProp("EscStatus");
        }

        protected void _SetLostCount( int value)
        {
            lostcount = value;
            IvProp("LostCount");
        }

        protected void _SetErrorCount( int value)
        {
            errorcount = value;
            IvProp("ErrorCount");
        }

        #endregion

        #region Serializable

        /// <summary>
        /// Serializable 対応処理
        /// デシリアライズ時に呼び出されるメソッドです。
        /// </summary>
        public override void OnDeserialized()
        {
            SerializationInfo info = _serialinfo;

            // With no stored info, the method returns before base.OnDeserialized, and every field
            // keeps its constructor value.
            if (info == null) return;

            base.OnDeserialized();

            // These two keys are read without a fallback, so a stream that lacks either one makes
            // deserialization fail here.
            comment = info.GetString("Comment");
            isenable = info.GetBoolean("IsEnable");

            try
            {
                syncunitcycle = info.GetInt32("SyncUnitCycle");
            }
            catch (Exception)
            {
                // The fallback of 1000 matches the default set in Initialize, so a stream without
                // this key gives the same value as a new object.
                syncunitcycle = 1000;
            }

            try
            {
                delay = info.GetInt32("Delay");
            }
            catch (Exception)
            {
                // The fallback of 500 likewise matches Initialize.
                delay = 500;
            }

            try
            {
                enabledmc = info.GetBoolean("EnableDMC");
            }
            catch (Exception)
            {
                // A stream without EnableDMC leaves DMC disabled.
                enabledmc = false;
            }
        }

        /// <summary>
        /// Serializable 対応コンストラクタです。
        /// </summary>
        /// <param name="info">シリアライズ用 SerializationInfo</param>
        /// <param name="context">シリアライズのストリーム コンテキスト情報</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected EtherCatConfig(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This constructor does not run the public one, so it must rebuild the runtime-only
            // state itself, including the list subscription that Dispose later removes.
            linkstatus = new LinkStatus(Enum_LinkStatus.IP_ADDR_NOT_ASSIGNED);
            escstatus = new ESCStatus(Enum_ESCStatus.InitializingCtrl);
            slavewrappers = new ObservableCollection<ISlaveStatusWrapper>();
            slavewrappers.CollectionChanged += OnSlaveWrappersCollectionChanged;
        }

        /// <summary>
        /// Serializable 対応処理
        /// シリアライズの際に呼び出されるメソッドです。
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData( SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // These key names must match the reads in OnDeserialized. Link and ESC status, the
            // lost and error counters, IsMonitoring and the slave list are not written.
            info.AddValue("Comment", comment);
            info.AddValue("IsEnable", isenable);

            info.AddValue("SyncUnitCycle", syncunitcycle);
            info.AddValue("Delay", delay);

            info.AddValue("EnableDMC", enabledmc);
        }

        #endregion

        #region Language

        protected override void Initialize()
        {
            base.Initialize();

            // These defaults are repeated as the deserialization fallbacks, so changing one means
            // changing both.
            syncunitcycle = 1000;
            delay = 500;
        }

        #endregion

        #region Event Method

        private void OnSlaveWrappersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // This covers every kind of list change, including the reset that Clear raises.
            IvProp("SlaveCount");
        }

        #endregion
    }
}
