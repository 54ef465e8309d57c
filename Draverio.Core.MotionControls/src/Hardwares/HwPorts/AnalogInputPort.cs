/*
 * Represents an analog input port by extending the analog output port, so it keeps every output
 * setting (enable flag, mode and limits) and adds a sampling count that defaults to 4. It reports
 * itself as an analog input and offers its own category list. Serialization stacks on the output
 * port: its key is written before the base keys and read back after the base has restored its own.
 */
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    /// <summary>アナログ入力ポート</summary>
    [System.Serializable()]
    public class AnalogInputPort :
        AnalogOutputPort,
        IAnalogInputPort
    {
        
        #region IAnalogInputPort

        /// <summary>サンプリング</summary>
        private int sample;
        /// <summary>
        /// The setter raises PropertyChanged for "Sample" on every assignment, even when the value
        /// does not change, and it checks no range.
        /// </summary>
        public int Sample
        {
            get
            {
                return sample;
            }
            set
            {
                sample = value;
                IvProp("Sample");
            }
        }

        #endregion
        
        /// <summary>
        /// The field is set directly, so construction raises no PropertyChanged, while Clear goes
        /// through the property and does notify.
        /// </summary>
        public AnalogInputPort(string xname, string showname, string shownamekey) : base(xname, showname, shownamekey)
        {
            sample = 4;
        }
        
        /// <summary>
        /// Replaces any list built earlier; unlike the output port, it offers In_SYNC instead of
        /// Out_SYNC and leaves out Mapped.
        /// </summary>
        protected override void InitializeSupportedCategories()
        {
            //保持可能カテゴリ初期化
            supportedcategories = new List<SupportedCategory>();
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.NULL));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.L));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.MW));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.In_SYNC));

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
                return true;
            }
        }

        #endregion

        #region [IHardwarePort]

        /// <summary>
        /// Resets the inherited output settings first, then restores the sampling default of 4 to
        /// match the constructor.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            Sample = 4;
        }

        /// <summary>デシリアライズ時に実行するコード。</summary>
        public override void OnDeserialized()
        {
            if (_serialinfo == null)
            {
                return;
            }
            // Holding the info in a local means the read below does not depend on _serialinfo
            // after the base call.
            var info = _serialinfo;
            base.OnDeserialized();
            
            // This key must stay identical to the one GetObjectData writes; GetInt32 throws
            // SerializationException when the entry is missing.
            Sample = info.GetInt32("Sapmle");
        }
        #endregion

        #region ISerializable

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected AnalogInputPort(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {

        }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This class and its bases all write into one SerializationInfo, so each name must
            // differ from the base keys, because AddValue throws on a duplicate name.
            info.AddValue("Sapmle", Sample);
            base.GetObjectData(info,context);
        }

        #endregion

    }
}
