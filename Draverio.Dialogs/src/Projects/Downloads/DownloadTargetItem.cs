using Draverio.Common.Comm.Downloads;
using Draverio.Common.Programs.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Dialogs.Projects.Downloads
{
    /// <summary>
    /// One kind of download target offered in a target row.
    /// </summary>
    public class DownloadTargetType
    {
        public DownloadTargetType(Enum_DownloadTarget _e)
        {
            E = _e;
        }

        public Enum_DownloadTarget E { get; }

        public override string ToString()
        {
            return E.ToString();
        }
    }

    /// <summary>
    /// One row of the superior download: what to do (Target) and what it needs (the icon text
    /// written to the PLC or expansion unit, the firmware file, the IAP device). A runner that
    /// takes the row runs its target.
    /// </summary>
    public class DownloadTargetItem : IDownloadTargetItem, INotifyPropertyChanged
    {
        /// <summary>
        /// The devices offered for an IAP firmware download; MainCore fills it from Device.List.
        /// </summary>
        public static IList<IDevice> _G_Iap_Devices = new List<IDevice>();

        DownloadTargetType target;
        string icontext = string.Empty;
        string filename = string.Empty;
        IDevice device;

        public DownloadTargetItem()
        {
            // None comes first: a new row does nothing until a target is picked.
            TargetList = Enum.GetValues(typeof(Enum_DownloadTarget)).Cast<Enum_DownloadTarget>()
                .Select(_e => new DownloadTargetType(_e)).ToList();
        }

        public IList<DownloadTargetType> TargetList { get; }

        public IList<IDevice> DeviceList => _G_Iap_Devices;

        public DownloadTargetType Target { get => target; set { target = value; IvProp(nameof(Target)); } }
        public string IconText { get => icontext; set { icontext = value; IvProp(nameof(IconText)); } }
        public string FileName { get => filename; set { filename = value; IvProp(nameof(FileName)); } }
        public IDevice Device { get => device; set { device = value; IvProp(nameof(Device)); } }

        /// <summary>
        /// The runner takes this row's target as the one it runs.
        /// </summary>
        public void Start(IDownloadRunner runner)
        {
            runner.EnumTarget = Target?.E ?? Enum_DownloadTarget.None;
        }

        public void End(IDownloadRunner runner)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
