/*
 * Local analog module (LocalA). It only fixes the model type and the type name that starts its
 * Name, for example "LocalA1" for number 1. Port handling and saving come from LocalPortsModule.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 本体のアナログモジュール（LocalA）。端子は保存データから読み戻されます。
    /// </summary>
    [Serializable]
    public class LocalAModule : LocalPortsModule
    {
        public LocalAModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override IIOModelType Type { get { return IOModelType.Get(Enum_IOModelType.LocalA); } }

        public override string GetTypeName() { return "LocalA"; }

        /// <summary>
        /// Chains to the base, which keeps the info until OnDeserialized reads the number and
        /// ports.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalAModule(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
