/*
 * Port of a local module. It knows its owning LocalPortsModule and pairs itself with a
 * neighbouring port of the same direction. Unlike the port's other saved values, the owning module
 * is written with the port and read back directly in the serialization constructor rather than in
 * OnDeserialized.
 */
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.BaseIOs;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using Draverio.Core.MotionControls.Hardwares.BaseIOs;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    /// <summary>
    /// ローカルモジュールの汎用入出力端子。高速端子は同じ向きの隣の端子（0と1、2と3…）と対になります。
    /// </summary>
    [System.Serializable()]
    public abstract class UniversalPort : HardwarePort, IUniversalPort
    {
        protected LocalPortsModule parent;

        public UniversalPort(string _xname, string _showname, string _shownamekey, LocalPortsModule _parent)
            : base(_xname, _showname, _shownamekey)
        {
            parent = _parent;
        }

        public LocalPortsModule Parent { get { return parent; } }
        ILocalPortsModule IUniversalPort.Parent { get { return parent; } }

        public override MappedSourceType Type { get { return MappedSourceType.Universal; } }

        public abstract bool SupportHighSpeed { get; }
        public abstract bool IsHighSpeed { get; set; }

        public override IHardwarePort GetOtherPort()
        {
            if (parent == null) return null;
            // The list is built again on each call, so positions follow the current order of
            // Ports.
            var same = parent.Ports.Where(p => p.IsInput == IsInput).ToList();
            int index = same.IndexOf(this);
            // XOR with 1 gives the partner position among ports of the same direction: 0 pairs
            // with 1, 2 with 3. With five inputs, position 4 gives 5, which is out of range, so
            // that port has no partner. A port not found gives -1 and also returns null.
            int other = index ^ 1;
            if (index < 0 || other >= same.Count) return null;
            return same[other];
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected UniversalPort(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            parent = (LocalPortsModule)info.GetValue("Parent", typeof(LocalPortsModule));
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Parent", parent, typeof(LocalPortsModule));
            base.GetObjectData(info, context);
        }
    }
}
