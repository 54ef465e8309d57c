/*
 * Local temperature module (LocalT). It only fixes the model type and the type name, so its Name
 * is, for example, "LocalT0" for number 0. The port list and saving come from LocalPortsModule.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 本体の温度モジュール（LocalT）。端子は保存データから読み戻されます。
    /// </summary>
    [Serializable]
    public class LocalTModule : LocalPortsModule
    {
        public LocalTModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override IIOModelType Type { get { return IOModelType.Get(Enum_IOModelType.LocalT); } }

        public override string GetTypeName() { return "LocalT"; }

        /// <summary>
        /// Chains to the base, which keeps the info until OnDeserialized reads the number and
        /// ports.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalTModule(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
