/*
 * Local pulse output module (LocalP). It only fixes the model type and the type name, so its Name
 * is, for example, "LocalP1" for number 1. Ports and saving come from LocalPortsModule.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 本体のパルス出力モジュール（LocalP）。端子は保存データから読み戻されます。
    /// </summary>
    [Serializable]
    public class LocalPModule : LocalPortsModule
    {
        public LocalPModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override IIOModelType Type { get { return IOModelType.Get(Enum_IOModelType.LocalP); } }

        public override string GetTypeName() { return "LocalP"; }

        /// <summary>
        /// Chains to the base, which keeps the info until OnDeserialized reads the number and
        /// ports.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalPModule(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
