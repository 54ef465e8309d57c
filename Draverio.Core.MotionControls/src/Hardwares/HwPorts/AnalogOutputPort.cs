/*
 * Holds the settings of an analog output port (enabled flag, output mode, and lower and upper
 * output limits) and publishes each change through PropertyChanged. Clear restores the defaults
 * set in the constructor, so the two must be kept in step. The port is saved by writing its
 * settings into a SerializationInfo. The serialization constructor only stores that info, and
 * OnDeserialized later reads it back through the property setters, which raises a change
 * notification for each restored field.
 */
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    /// <summary>アナログ出力ポート</summary>
    [System.Serializable()]
    public class AnalogOutputPort :
        HardwarePort,
        IAnalogOutputPort
    {
        
        #region IAnalogOutputPort

        /// <summary>出力が有効か</summary>
        private bool isenable;
        public bool IsEnable
        {
            get
            {
                return isenable;
            }
            set
            {
                isenable = value;
                IvProp("IsEnable");
            }
        }

        /// <summary>出力する時モード</summary>
        private AnalogOutputMode mode;
        public AnalogOutputMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
                IvProp("Mode");
            }
        }
        /// <summary>
        /// The explicit interface setter uses as, so any IAnalogOutputMode that is not an
        /// AnalogOutputMode sets Mode to null.
        /// </summary>
        IAnalogOutputMode IAnalogOutputPort.Mode
        {
            get
            {
                return Mode;
            }
            set
            {
                Mode = value as AnalogOutputMode;
            }
        }

        /// <summary>出力の下限値(0~65535)</summary>
        private int limitlow;
        /// <summary>
        /// The setter stores any int; the 0–65535 range in the field comment is not applied here,
        /// and nothing keeps LimitLow at or below LimitHigh.
        /// </summary>
        public int LimitLow
        {
            get
            {
                return limitlow;
            }
            set
            {
                limitlow = value;
                IvProp("LimitLow");
            }
        }

        /// <summary>出力の上限値(0~65535)</summary>
        private int limithigh;
        public int LimitHigh
        {
            get
            {
                return limithigh;
            }
            set
            {
                limithigh = value;
                IvProp("LimitHigh");
            }
        }

        #endregion
        
        /// <summary>
        /// The defaults are: output disabled, the first entry of AnalogOutputMode.List (null if
        /// that list is empty), and the full range 0 to 65535. Fields are set directly, so
        /// construction raises no PropertyChanged.
        /// </summary>
        public AnalogOutputPort(string xname, string showname, string shownamekey) : base(xname,showname,shownamekey)
        {
            isenable = false;
            mode = AnalogOutputMode.List.FirstOrDefault();
            limitlow = 0;
            limithigh = 65535;
        }
        
        /// <summary>
        /// Output ports accept Out_SYNC and Mapped in addition to NULL, L and MW. The new list
        /// replaces any list built before, and the notification lets bound views refresh.
        /// </summary>
        protected override void InitializeSupportedCategories()
        {
            //保持可能カテゴリ初期化
            supportedcategories = new List<SupportedCategory>();
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.NULL));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.L));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.MW));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Out_SYNC));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Mapped));

            IvProp("SupportedCategories");
        }

        #region [Mapped]
        
        public override MappedSourceType Type
        {
            get
            {
                return MappedSourceType.Analog;
            }
        }
        public override bool IsInput
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region [IHardwarePort]

        /// <summary>
        /// The base reset runs first. Each setting then goes back to the constructor default
        /// through its setter, raising one PropertyChanged per property.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            IsEnable = false;
            Mode = AnalogOutputMode.List.FirstOrDefault();
            LimitLow = 0;
            LimitHigh = 65535;
        }

        /// <summary>デシリアライズ時に実行するコード。</summary>
        public override void OnDeserialized()
        {
            // A port built with the normal constructor has no stored info, so there is nothing to
            // restore, and the base step is skipped as well.
            if (_serialinfo == null)
            {
                return;
            }
            var info = _serialinfo;
            base.OnDeserialized();
            
            // Mode was saved as the enum member name, for example "_4_20mA", and is parsed back by
            // that name.
            var modevalec = info.GetString("Mode");
            var mode = Enum_AnalogOutputMode._4_20mA;
            System.Enum.TryParse(modevalec, out mode);

            // Get returns the shared mode object for the parsed enum value.
            Mode = AnalogOutputMode.Get(mode);
            LimitLow = info.GetInt32("LimitLow");
            LimitHigh = info.GetInt32("LimitHigh");

            IsEnable = info.GetBoolean("IsEnable");
        }
        #endregion

        #region ISerializable

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected AnalogOutputPort(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {

        }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Mode is written by enum member name rather than by number, so reordering the enum
            // keeps saved data readable as long as the member names stay the same. Mode must be
            // non-null here, because its E is read.
            info.AddValue("Mode", Mode.E.ToString());
            info.AddValue("LimitLow", LimitLow);
            info.AddValue("LimitHigh", LimitHigh);
            info.AddValue("IsEnable", IsEnable);
            base.GetObjectData(info,context);
        }

        #endregion

    }
}
