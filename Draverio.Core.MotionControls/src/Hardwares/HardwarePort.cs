/*
 * Base of a hardware port. It keeps an internal name, a display name with an optional resource
 * key, a frozen flag and the I/O it maps to (held by MappedSource), and turns these into the
 * display strings ShowName and ShowValue. Changing the map raises ShowValue and ShowName; changing
 * the frozen flag raises IsFrozen and IsEditable. Loading keeps the info until OnDeserialized,
 * which reads these values, sets an empty category list and then has it filled again.
 */
using Draverio.Common.MotionControls.Hardwares;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares
{
    /// <summary>
    /// ハードウェアの端子：名前、表示名、マップしているI/Oと、凍結（他の端子に占められて編集できない）状態。
    /// </summary>
    [System.Serializable()]
    public abstract class HardwarePort : MappedSource, IHardwarePort
    {
        protected string xname;
        protected string showname;
        protected string shownamekey;
        protected bool isfrozen;

        public HardwarePort(string _xname, string _showname, string _shownamekey)
        {
            xname = _xname;
            showname = _showname;
            shownamekey = _shownamekey;
            // Writes the field directly, so _SetMapped is not called and no change is raised
            // during construction.
            mapped = IOMapped.NULL;
        }

        public string XName { get { return xname; } }

        /// <summary>表示名：キーがあればその言語の文字列、なければ名前そのもの。</summary>
        public virtual string ShowName
        {
            get
            {
                if (string.IsNullOrEmpty(shownamekey)) return showname;
                // The resource string is used when the key is set and the resource is found; a
                // missing resource falls back to showname.
                return Draverio.Common.Properties.Resources.ResourceManager.GetString(shownamekey) ?? showname;
            }
        }

        /// <summary>マップしているI/Oの表示（なければ空）。</summary>
        public virtual string ShowValue
        {
            get
            {
                // The comparison with IOMapped.NULL is by value, so any map with the NULL category
                // and no indexes or flag shows as empty.
                if (mapped == null || mapped == IOMapped.NULL) return string.Empty;
                if (mapped.Index1 == null) return mapped.Category.ToString();
                // If the category prints as Y, Index1 3 shows "Y 3", and Index1 3 with Index2 1
                // shows "Y 3.1". A set Index2 is ignored when Index1 is null.
                if (mapped.Index2 == null) return string.Format("{0} {1}", mapped.Category, mapped.Index1);
                return string.Format("{0} {1}.{2}", mapped.Category, mapped.Index1, mapped.Index2);
            }
        }

        public bool IsFrozen
        {
            get { return isfrozen; }
            // IsEditable is derived from the frozen flag, so both names are raised.
            set { isfrozen = value; IvProp("IsFrozen"); IvProp("IsEditable"); }
        }

        public virtual bool IsEditable { get { return !isfrozen; } }

        /// <summary>対になる端子。単独の端子にはありません。</summary>
        public virtual IHardwarePort GetOtherPort()
        {
            return null;
        }

        /// <summary>マップを外します。</summary>
        public virtual void Clear()
        {
            Mapped = IOMapped.NULL;
        }

        protected override void _SetMapped(IOMapped value)
        {
            // The display strings depend on the map, so they are raised after the base call.
            base._SetMapped(value);
            IvProp("ShowValue");
            IvProp("ShowName");
        }

        #region ISerializable

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected HardwarePort(SerializationInfo info, StreamingContext context) : base(info, context) { }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("XName", xname);
            info.AddValue("ShowName", showname);
            info.AddValue("ShowNameKey", shownamekey);
            info.AddValue("IsFrozen", isfrozen);
            info.AddValue("Mapped", mapped, typeof(IOMapped));
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Reads this level's values, rebuilds the category list, then clears the kept info so a
        /// second call changes nothing.
        /// </summary>
        public override void OnDeserialized()
        {
            if (_serialinfo == null) return;
            var info = _serialinfo;
            _serialinfo = null;
            xname = info.GetString("XName");
            showname = info.GetString("ShowName");
            shownamekey = info.GetString("ShowNameKey");
            isfrozen = info.GetBoolean("IsFrozen");
            // The saved map is assigned to the field, bypassing _SetMapped, so no change is raised
            // while loading.
            mapped = (IOMapped)info.GetValue("Mapped", typeof(IOMapped));
            // A fresh list is set before Initialize and InitializeSupportedCategories run to fill
            // the supported categories for this port again.
            supportedcategories = new List<SupportedCategory>();
            Initialize();
            InitializeSupportedCategories();
        }

        #endregion
    }
}
