/*
 * Local serial module (LocalS). It only fixes the model type and the type name, so its Name is,
 * for example, "LocalS3" for number 3. The port list, its bulk operations and saving come from
 * LocalPortsModule.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 本体のシリアルモジュール（LocalS）。端子は保存データから読み戻されます。
    /// </summary>
    [Serializable]
    public class LocalSModule : LocalPortsModule
    {
        public LocalSModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override IIOModelType Type { get { return IOModelType.Get(Enum_IOModelType.LocalS); } }

        public override string GetTypeName() { return "LocalS"; }

        /// <summary>
        /// Chains to the base, which keeps the info until OnDeserialized reads the number and
        /// ports.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalSModule(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
