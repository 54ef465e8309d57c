/*
 * Base of the modules on the main unit. IsLocal is true, and Name is the type name followed by the
 * number; for example, LocalX with number 2 gives "LocalX2".
 */
using Draverio.Common.MotionControls.Hardwares.BaseIOs;
using System;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 本体（ローカル）のモジュール。名前は種類名と番号です。
    /// </summary>
    [Serializable]
    public abstract class LocalModule : BaseIO, ILocalModule
    {
        public LocalModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override bool IsLocal { get { return true; } }

        public abstract string GetTypeName();

        public override string Name { get { return GetTypeName() + id; } }

        /// <summary>
        /// Only chains to BaseIO, which keeps the info for OnDeserialized.
        /// </summary>
        protected LocalModule(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
