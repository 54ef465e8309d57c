using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Params
{
    /// <summary>
    /// The settings of the PLC's network port, one NetArg for each Enum_NetArg from LocalIP to
    /// DNSTimeout; addresses are held as ints, the first octet in the high byte.
    /// </summary>
    public class NetParams : INetParams, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The arguments the port has, in the order they are stored.
        /// </summary>
        public static readonly Enum_NetArg[] Arguments = Enumerable.Range((int)Enum_NetArg.LocalIP, Enum_NetArg.DNSTimeout - Enum_NetArg.LocalIP + 1)
            .Select(i => (Enum_NetArg)i).ToArray();

        private ProjectParams parent;
        private IDeviceNETInfo info;
        private readonly List<NetArg> args;

        public NetParams(ProjectParams _parent)
        {
            parent = _parent;
            args = Arguments.Select(e => new NetArg(this, e)).ToList();
        }
        public void Dispose() { Parent = null; info = null; }

        public NetArg this[Enum_NetArg e] => args.FirstOrDefault(a => a.E == e);

        public ProjectParams Parent { get => parent; set { parent = value; IvProp(nameof(Parent)); } }
        IProjectParams INetParams.Parent { get => Parent; set => Parent = (ProjectParams)value; }

        /// <summary>
        /// None while the device has no network port.
        /// </summary>
        public IEnumerable<INetArg> UsedArguments => info == null ? Enumerable.Empty<INetArg>() : args;

        public IDeviceNETInfo Info
        {
            get => info;
            set { info = value; IvProp(nameof(Info)); IvProp(nameof(UsedArguments)); IvProp(nameof(DynamicIP_CanUsed)); }
        }

        public int IPSource { get => Get(Enum_NetArg.LocalIP); set => Set(Enum_NetArg.LocalIP, value, nameof(IPSource)); }
        public int SubNetMask { get => Get(Enum_NetArg.SubNetMask); set => Set(Enum_NetArg.SubNetMask, value, nameof(SubNetMask)); }
        public int Gateway { get => Get(Enum_NetArg.Gateway); set => Set(Enum_NetArg.Gateway, value, nameof(Gateway)); }
        public int PortSource { get => Get(Enum_NetArg.LocalPort); set => Set(Enum_NetArg.LocalPort, value, nameof(PortSource)); }
        public int IPTarget { get => Get(Enum_NetArg.TargetIP); set => Set(Enum_NetArg.TargetIP, value, nameof(IPTarget)); }
        public int PortTarget { get => Get(Enum_NetArg.TargetPort); set => Set(Enum_NetArg.TargetPort, value, nameof(PortTarget)); }
        public int MonitorStation { get => Get(Enum_NetArg.MonitorStation); set => Set(Enum_NetArg.MonitorStation, value, nameof(MonitorStation)); }
        public bool DynamicIP { get => Get(Enum_NetArg.DynamicIP) != 0; set => Set(Enum_NetArg.DynamicIP, value ? 1 : 0, nameof(DynamicIP)); }
        public bool DynamicIP_CanUsed => info != null;
        public bool DNS_Used { get => Get(Enum_NetArg.DNSEnabled) != 0; set => Set(Enum_NetArg.DNSEnabled, value ? 1 : 0, nameof(DNS_Used)); }
        public int DNS_IP { get => Get(Enum_NetArg.DNSIP); set => Set(Enum_NetArg.DNSIP, value, nameof(DNS_IP)); }
        public int DNS_Port { get => Get(Enum_NetArg.DNSPort); set => Set(Enum_NetArg.DNSPort, value, nameof(DNS_Port)); }
        public int DNS_Timeout { get => Get(Enum_NetArg.DNSTimeout); set => Set(Enum_NetArg.DNSTimeout, value, nameof(DNS_Timeout)); }

        protected int Get(Enum_NetArg e) => this[e]?.Data ?? 0;
        protected void Set(Enum_NetArg e, int value, string name)
        {
            var a = this[e];
            if (a == null) return;
            a.Data = value;
            IvProp(name);
        }

        /// <summary>
        /// A new device may have no network port, and then dynamic addressing is off.
        /// </summary>
        internal void IvNewDevice()
        {
            IvProp(nameof(UsedArguments));
            IvProp(nameof(DynamicIP_CanUsed));
            if (!DynamicIP_CanUsed) DynamicIP = false;
        }

        /// <summary>
        /// Files without a network block take the work mode from COM2's protocol: client when it
        /// is TCP/IP master, server otherwise.
        /// </summary>
        public void SetWorkModeAsProtocol()
        {
            Set(Enum_NetArg.WorkMode, parent?.Com2?.IsTCPIPMaster == true ? 1 : 0, "WorkMode");
        }

        public void Save(NetParamsHeader header)
        {
            header.dwArgs = args.Select(a => a.Data).ToArray();
        }
        /// <summary>
        /// A shorter list leaves the remaining arguments as they are.
        /// </summary>
        public void Load(NetParamsHeader header)
        {
            for (int i = 0; i < args.Count && i < (header.dwArgs?.Length ?? 0); i++)
                args[i].Data = header.dwArgs[i];
            IvProp(nameof(UsedArguments));
        }
        public void Load(INetParams that)
        {
            Info = that.Info;
            if (that is NetParams n)
            {
                for (int i = 0; i < args.Count; i++) args[i].Data = n.args[i].Data;
                IvProp(nameof(UsedArguments));
                return;
            }
            IPSource = that.IPSource;
            SubNetMask = that.SubNetMask;
            Gateway = that.Gateway;
            PortSource = that.PortSource;
            IPTarget = that.IPTarget;
            PortTarget = that.PortTarget;
            MonitorStation = that.MonitorStation;
            DynamicIP = that.DynamicIP;
        }

        /// <summary>
        /// The arguments from LocalIP to MonitorStation as Int32 each; dynamic IP and DNS follow
        /// later in the block.
        /// </summary>
        public void Save0(ICommProjectData data)
        {
            for (var e = Enum_NetArg.LocalIP; e <= Enum_NetArg.MonitorStation; e++)
                data.WriteInt(Get(e));
        }
        public void Load0(ICommProjectData data)
        {
            for (var e = Enum_NetArg.LocalIP; e <= Enum_NetArg.MonitorStation; e++)
                Set(e, data.ReadInt(), e.ToString());
        }

        /// <summary>
        /// Every argument as an Int32 from FSD200 on, two words each.
        /// </summary>
        public void Save(IValSystem vs)
        {
            for (int i = 0; i < args.Count; i++)
                vs.Write<int>(vs["FSD200"], args[i].Data, i * 2);
        }
        public void Load(IValSystem vs)
        {
            for (int i = 0; i < args.Count; i++)
                args[i].Data = vs.Read<int>(vs["FSD200"], i * 2);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
