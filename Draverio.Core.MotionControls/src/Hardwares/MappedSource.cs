/*
 * Provides the shared base for anything that can be mapped to an I/O: change notification, the
 * current mapping, and the list of categories the source can hold, plus the SupportedCategory
 * value type that names those categories. The normal constructor builds the category list through
 * two virtual hooks that subclasses override. The serialization constructor instead only keeps the
 * SerializationInfo for a later OnDeserialized call to read. SupportedCategory values are
 * compared, hashed and ordered by their enum value, and they are shared through a static list
 * built once from every enum member.
 */
using Draverio.Common.MotionControls.Hardwares;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares
{
    /// <summary>
    /// マップ対象
    /// </summary>
    [System.Serializable()]
    public abstract class MappedSource :
        IMappedSource,
        INotifyPropertyChanged,
        ISerializable,
        System.IDisposable
    {

        #region [ComponentModel]

        /// <summary>プロパティが変化したときに発生するイベント。</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>PropertyChangedイベントを起こします。</summary>
        /// <param name="propname">プロパティ名</param>
        protected void IvProp(string propname)
        {
            // Copying the delegate to a local means that a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            var v = PropertyChanged;
            if (v != null)
            {
                v(this,new PropertyChangedEventArgs(propname));
            }
        }
        /// <summary>
        /// Lets code outside the class raise the same notification for a given property name.
        /// </summary>
        public void RaisePropertyChanged(string propname)
        {
            IvProp(propname);
        }

        #endregion

        /// <summary>入りか出かどうか</summary>
        public abstract bool IsInput { get; }
        
        /// <summary>タイプ</summary>
        public abstract MappedSourceType Type { get; }

        /// <summary>マップしているI/O</summary>
        protected IOMapped mapped;

        /// <summary>
        /// Initialize and InitializeSupportedCategories are virtual calls made from the
        /// constructor. Their overrides therefore run before any derived constructor body, and they
        /// see that class's fields still holding only their field-initializer values.
        /// </summary>
        public MappedSource()
        {
            //保持可能カテゴリ初期化
            supportedcategories = new List<SupportedCategory>();
            Initialize();
            InitializeSupportedCategories();
        }

        /// <summary>
        /// Empties only this instance's list; the shared SupportedCategory.List is not touched.
        /// </summary>
        public virtual void Dispose()
        {
            supportedcategories.Clear();
        }

        #region IMappedSource

        /// <summary>マップしているI/O</summary>
        public IOMapped Mapped
        {
            get
            {
                return mapped;
            }
            // Goes through the virtual _SetMapped, so a subclass can react to, or change, how a
            // mapping is stored.
            set
            {
                _SetMapped(value);
            }
        }
        IIOMapped IMappedSource.Mapped
        {
            get
            {
                return Mapped;
            }
            // Uses as, so an IIOMapped that is not an IOMapped clears the mapping to null.
            set
            {
                Mapped = value as IOMapped;
            }
        }

        /// <summary>保持できるカテゴリの列挙。</summary>
        protected List<SupportedCategory> supportedcategories;
        /// <summary>
        /// Returns the live list rather than a copy, so callers can add or remove categories
        /// directly.
        /// </summary>
        public IList<SupportedCategory> SupportedCategories
        {
            get
            {
                return supportedcategories;
            }
        }
        IEnumerable<ISupportedCategory> IMappedSource.SupportedCategories
        {
            get
            {
                // Cast boxes each struct lazily as the sequence is enumerated, so the result
                // reflects the list's contents at enumeration time.
                return SupportedCategories.Cast<ISupportedCategory>();
            }
        }

        #endregion
        
        #region 

        /// <summary>マップしているI/Oを設定します。</summary>
        protected virtual void _SetMapped(IOMapped value)
        {
            mapped = value;
            IvProp("Mapped");
        }
        
        #endregion


        /// <summary>初期化。</summary>
        protected virtual void Initialize()
        {

        }
        
        /// <summary>保持可能カテゴリ初期化。</summary>
        protected virtual void InitializeSupportedCategories()
        {

        }

        /// <summary>
        /// An empty default: a call on a class that does not override it has no effect.
        /// </summary>
        public virtual void SetValue(int index,object value)
        {

        }
        
        /// <summary>デシリアライズ時に実行するコード。</summary>
        public virtual void OnDeserialized()
        {

        }

        #region ISerializable

        /// <summary>
        /// Non-null only on objects built by the serialization constructor; OnDeserialized
        /// overrides test it to tell a restored object from a newly created one.
        /// </summary>
        protected SerializationInfo _serialinfo = null;

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected MappedSource(SerializationInfo info, StreamingContext context)
        {
            // Only keeps the info. Neither Initialize nor InitializeSupportedCategories runs on
            // this path, so the category list starts empty.
            _serialinfo = info;
            supportedcategories = new List<SupportedCategory>();
        }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }

        #endregion

    }

    /// <summary>保持可能なカテゴリ</summary>
    [System.Serializable()]
    public struct SupportedCategory :
        ISupportedCategory,
        System.IComparable<ISupportedCategory>
    {

        /// <summary>
        /// The only state of the struct; equality, hashing, ordering and display text all derive
        /// from it.
        /// </summary>
        private Enum_SupportedCategory e;

        /// <summary>
        /// Indexes List by the numeric enum value, which works only while each value equals its
        /// position in List. With values 0, 1, 2 and so on, Get(L) returns the entry built for L.
        /// </summary>
        public static SupportedCategory Get(Enum_SupportedCategory _e)
        {
            return List[(int)_e];
        }

        /// <summary>
        /// Built once, when the type is first used, with one entry per enum member in the order
        /// Enum.GetValues returns them, which is sorted by value.
        /// </summary>
        public static readonly List<SupportedCategory> List =
            System.Enum.GetValues(typeof(Enum_SupportedCategory))
                    .Cast<Enum_SupportedCategory>()
                    .Select(e =>
                    {
                        return new SupportedCategory(e);
                    }).ToList();

        public static bool operator ==(SupportedCategory v1, SupportedCategory v2)
        {
            return v1.e == v2.e;
        }
        public static bool operator !=(SupportedCategory v1, SupportedCategory v2)
        {
            return !(v1 == v2);
        }

        public SupportedCategory(Enum_SupportedCategory _e)
        {
            e = _e;
        }

        public Enum_SupportedCategory E { get { return e; } }

        /// <summary>
        /// Subtracting the enums gives the difference of their underlying values; for example, 5
        /// against 2 yields 3, so ordering follows the enum values. other must not be null.
        /// </summary>
        public int CompareTo(ISupportedCategory other)
        {
            return (e - other.E);
        }

        /// <summary>
        /// Only a boxed SupportedCategory can be equal; another ISupportedCategory with the same E
        /// still returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is SupportedCategory))
            {
                return false;
            }

            return this == (SupportedCategory)obj;
        }
        /// <summary>
        /// Hashing the enum keeps hash codes consistent with ==, which compares only e.
        /// </summary>
        public override int GetHashCode()
        {
            return e.GetHashCode();
        }
        public override string ToString()
        {
            // Register kinds show the enum name followed by the localized register word; for
            // example, MW gives "MW " plus that text. Sync kinds show the localized sync-I/O label
            // with the signal type in parentheses.
            switch (E)
            {
                case Enum_SupportedCategory.NULL:
                    return "null";
                case Enum_SupportedCategory.R:
                case Enum_SupportedCategory.L:
                case Enum_SupportedCategory.B:
                case Enum_SupportedCategory.E:
                case Enum_SupportedCategory.S:
                case Enum_SupportedCategory.MW:
                    return string.Format("{0} {1}",e,Draverio.Common.Properties.Resources.MC_Register);
                case Enum_SupportedCategory.In_SYNC:
                    return string.Format("{0}({1})",
                        Draverio.Common.Properties.Resources.MC_Sync_IO,
                        Draverio.Common.Properties.Resources.MC_Analog_Input);
                case Enum_SupportedCategory.Out_SYNC:
                    return string.Format("{0}({1})",
                        Draverio.Common.Properties.Resources.MC_Sync_IO,
                        Draverio.Common.Properties.Resources.MC_Analog_Output);
                case Enum_SupportedCategory.X_SYNC:
                    return string.Format("{0}({1})",
                        Draverio.Common.Properties.Resources.MC_Sync_IO,
                        Draverio.Common.Properties.Resources.MC_Digital_Input);
                case Enum_SupportedCategory.Y_SYNC:
                    return string.Format("{0}({1})",
                        Draverio.Common.Properties.Resources.MC_Sync_IO,
                        Draverio.Common.Properties.Resources.MC_Digital_Output);
                case Enum_SupportedCategory.DM:
                    return string.Format("DM {0}({1})",
                        Draverio.Common.Properties.Resources.MC_Register,
                        Draverio.Common.Properties.Resources.MC_Bit);
                case Enum_SupportedCategory.D:
                    return string.Format("D {0}({1})",
                        Draverio.Common.Properties.Resources.MC_Register,
                        Draverio.Common.Properties.Resources.MC_Bit);
                case Enum_SupportedCategory.SIOA:
                case Enum_SupportedCategory.XYZ_DIO:
                    return Draverio.Common.Properties.Resources.MC_Axis_Dedicated_IO;
                case Enum_SupportedCategory.MELFA:
                case Enum_SupportedCategory.CNC:
                    return Draverio.Common.Properties.Resources.MC_System_Specific_IO;
                case Enum_SupportedCategory.HandDIO:
                    return Draverio.Common.Properties.Resources.MC_Hand_Dedicated_IO;
                case Enum_SupportedCategory.Spindle:
                    return Draverio.Common.Properties.Resources.MC_Spindle_Control;
                case Enum_SupportedCategory.Mapped:
                    return Draverio.Common.Properties.Resources.MC_Mapped_Joint;
                case Enum_SupportedCategory.PLC:
                    return Draverio.Common.Properties.Resources.MC_PLC_Axis;
                // Any enum value not listed above yields null, so callers that display this text
                // must handle null.
                default:
                    return null;
            }
        }

    }
}
