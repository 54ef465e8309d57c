/*
 * Holds the settings shared by a CNC axis or joint: number, enable flag, maximum velocity and
 * acceleration, and travel limits. Each setting raises PropertyChanged when set. Saving writes the
 * six values by name. Loading happens in two steps: the serialization constructor only keeps the
 * SerializationInfo, and OnDeserialized, called later once Parent has been set, applies the values
 * through the setters and then drops the info.
 */
using Draverio.Common.MotionControls.CNCs;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.CNCs
{
    /// <summary>
    /// 関節と軸の共通設定：番号、有効、最大速度と加速度、可動範囲。
    /// </summary>
    [Serializable]
    public abstract class AxisConfigBase : IAxisConfigBase, ISerializable
    {
        /// <summary>
        /// Owning configuration. It is not written when saving, so on a loaded object it stays null
        /// until Parent is assigned.
        /// </summary>
        protected CNCConfig parent;
        protected int id;
        private bool isenable;
        private double maxvelocity;
        private double maxaccelerate;
        private double minlimit;
        private double maxlimit;

        public AxisConfigBase(CNCConfig _parent)
        {
            // Parent is assigned before Initialize so that an override can already reach it. The
            // override runs before the derived constructor's own body, so derived fields assigned
            // in that body are not yet in place.
            parent = _parent;
            Initialize();
        }

        /// <summary>初期値を設定します。</summary>
        protected virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public CNCConfig Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        ICNCConfig IAxisConfigBase.Parent { get { return parent; } }

        public int ID
        {
            get { return id; }
            set { id = value; IvProp("ID"); }
        }

        public bool IsEnable
        {
            get { return isenable; }
            set { isenable = value; IvProp("IsEnable"); }
        }

        public double MaxVelocity
        {
            get { return maxvelocity; }
            set { maxvelocity = value; IvProp("MaxVelocity"); }
        }

        public double MaxAccelerate
        {
            get { return maxaccelerate; }
            set { maxaccelerate = value; IvProp("MaxAccelerate"); }
        }

        public double MinLimit
        {
            get { return minlimit; }
            set { minlimit = value; IvProp("MinLimit"); }
        }

        public double MaxLimit
        {
            get { return maxlimit; }
            set { maxlimit = value; IvProp("MaxLimit"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }

        #region Serializable

        /// <summary>
        /// Info kept from the serialization constructor until OnDeserialized. It is null on objects
        /// built with the public constructor, and null again after the first OnDeserialized.
        /// </summary>
        private SerializationInfo _baseinfo;

        /// <summary>
        /// This constructor does not run Initialize, so a loaded object gets none of the values an
        /// Initialize override would set.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected AxisConfigBase(SerializationInfo info, StreamingContext context)
        {
            // The values are applied in OnDeserialized, after the parent has been set.
            _baseinfo = info;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ID", ID);
            info.AddValue("IsEnable", IsEnable);
            info.AddValue("MaxVelocity", MaxVelocity);
            info.AddValue("MaxAccelerate", MaxAccelerate);
            info.AddValue("MinLimit", MinLimit);
            info.AddValue("MaxLimit", MaxLimit);
        }

        /// <summary>保存された値を戻します。</summary>
        public virtual void OnDeserialized()
        {
            if (_baseinfo == null) return;
            var info = _baseinfo;
            // The field is cleared before the values are applied, so a repeated call returns at
            // the null check. The setters then raise PropertyChanged once for each of the six
            // names.
            _baseinfo = null;
            ID = info.GetInt32("ID");
            IsEnable = info.GetBoolean("IsEnable");
            MaxVelocity = info.GetDouble("MaxVelocity");
            MaxAccelerate = info.GetDouble("MaxAccelerate");
            MinLimit = info.GetDouble("MinLimit");
            MaxLimit = info.GetDouble("MaxLimit");
        }

        #endregion
    }
}
