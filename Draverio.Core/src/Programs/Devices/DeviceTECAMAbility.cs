using Draverio.Common.Programs.Devices;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// What the TECAM instruction may use on a model, from Xmls/TECAM.xml: the CV index range of
    /// the expansion X positions and the fixed signals.
    /// </summary>
    public class DeviceTECAMAbility : IDeviceTECAMAbility
    {
        private List<string> fixsignallist = new List<string>();

        public int XPosIndex_CV0 { get; set; }
        public int XPosIndex_CV1 { get; set; }
        public IList<string> FixSignalList => this.fixsignallist;

        public DeviceTECAMAbility Clone()
        {
            DeviceTECAMAbility that = new DeviceTECAMAbility();
            that.Load(this);
            return that;
        }

        public void Load(DeviceTECAMAbility that)
        {
            this.XPosIndex_CV0 = that.XPosIndex_CV0;
            this.XPosIndex_CV1 = that.XPosIndex_CV1;
            this.fixsignallist.Clear();
            this.fixsignallist.AddRange(that.fixsignallist);
        }
    }
}
