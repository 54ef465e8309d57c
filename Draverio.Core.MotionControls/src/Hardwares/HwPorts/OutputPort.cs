/*
 * Output port of a local module. Its IsInput is false, so ClearOutput and ResetOutput act on it,
 * and GetOtherPort pairs it only with the module's other outputs.
 */
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using Draverio.Core.MotionControls.Hardwares.BaseIOs;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    /// <summary>
    /// ローカルモジュールの出力端子。
    /// </summary>
    [System.Serializable()]
    public abstract class OutputPort : UniversalPort, IOutputPort
    {
        public OutputPort(string _xname, string _showname, string _shownamekey, LocalPortsModule _parent)
            : base(_xname, _showname, _shownamekey, _parent)
        {
        }

        public override bool IsInput { get { return false; } }

        /// <summary>
        /// Chains to UniversalPort, which restores the owning module from the saved "Parent" value.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected OutputPort(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
