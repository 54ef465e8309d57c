/*
 * Local module holding a flat list of ports, with bulk operations that either clear the maps or
 * reset both maps and frozen state, for inputs only or for outputs only. The module owns the ports
 * and disposes them with itself. Saving writes the list before the base number; loading restores
 * the list in OnDeserialized and then lets each port read its own values.
 */
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.BaseIOs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 端子を持つローカルモジュール。端子は派生クラスが作って ports に並べます。
    /// </summary>
    [Serializable]
    public abstract class LocalPortsModule : LocalModule, ILocalPortsModule
    {
        protected List<HardwarePort> ports = new List<HardwarePort>();

        public LocalPortsModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override void Dispose()
        {
            ports.ForEach(p => p.Dispose());
            ports.Clear();
            base.Dispose();
        }

        public IList<HardwarePort> Ports { get { return ports; } }
        IEnumerable<IHardwarePort> ILocalPortsModule.Ports { get { return ports; } }

        public int IndexOf(IHardwarePort port)
        {
            // A port that is not a HardwarePort is looked up as null, so it normally yields -1.
            return ports.IndexOf(port as HardwarePort);
        }

        /// <summary>入力端子のマップを外します。</summary>
        public void ClearInput()
        {
            // Ports are selected by their IsInput value. Clear sets the map to IOMapped.NULL but
            // leaves IsFrozen as it is.
            foreach (var p in ports.Where(p => p.IsInput)) p.Clear();
        }

        /// <summary>出力端子のマップを外します。</summary>
        public void ClearOutput()
        {
            foreach (var p in ports.Where(p => !p.IsInput)) p.Clear();
        }

        /// <summary>入力端子を初期状態（マップなし、凍結なし）に戻します。</summary>
        public void ResetInput()
        {
            // Clear runs before unfreezing, so each input ends with no map and with IsEditable
            // true.
            foreach (var p in ports.Where(p => p.IsInput)) { p.Clear(); p.IsFrozen = false; }
        }

        /// <summary>出力端子を初期状態（マップなし、凍結なし）に戻します。</summary>
        public void ResetOutput()
        {
            foreach (var p in ports.Where(p => !p.IsInput)) { p.Clear(); p.IsFrozen = false; }
        }

        #region ISerializable

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalPortsModule(SerializationInfo info, StreamingContext context) : base(info, context) { }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Ports", ports, typeof(List<HardwarePort>));
            base.GetObjectData(info, context);
        }

        public override void OnDeserialized()
        {
            if (_serialinfo == null) return;
            // Copied before base.OnDeserialized clears _serialinfo, because the ports are read
            // from this copy afterwards.
            var info = _serialinfo;
            base.OnDeserialized();
            ports = (List<HardwarePort>)info.GetValue("Ports", typeof(List<HardwarePort>));
            ports.ForEach(p => p.OnDeserialized());
        }

        #endregion
    }
}
