/*
 * Local input module (LocalX). It only fixes the model type and the type name, so its Name is, for
 * example, "LocalX2" for number 2. The port list and saving come from LocalPortsModule.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 本体の入力モジュール（LocalX）。端子は保存データから読み戻されます。
    /// </summary>
    [Serializable]
    public class LocalXModule : LocalPortsModule
    {
        public LocalXModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override IIOModelType Type { get { return IOModelType.Get(Enum_IOModelType.LocalX); } }

        public override string GetTypeName() { return "LocalX"; }

        /// <summary>
        /// Chains to the base, which keeps the info until OnDeserialized reads the number and
        /// ports.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalXModule(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
