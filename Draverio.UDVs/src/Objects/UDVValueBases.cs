/*
 * Defines the value sources a display can bind to: a reading of a G-code variable, a property of a
 * plug-in object reached through reflection, and the common base of an oscilloscope curve, plus a
 * repeat flag shared by animated values. Each class raises PropertyChanged by name when its state
 * moves. UDVGCodeValue raises it only when its reading really changes. UDVPluginObjectMember
 * raises it when the watched property changes on the plug-in object, or when the object or
 * property is swapped. Oscilloscope curves are rebuilt from XML by LoadXml, which picks the
 * generic curve type from the element name and then lets that curve load itself.
 */
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.UDVs.Files;
using Draverio.UDVs.Interfaces;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// G 代码变量值：路径或机械手仿真播放时，由 UDVGCodeWatcher 写入名为 VariableName 的变量的当前值。
    /// TargetObjectName 选择仿真对象（空为未命名的那个）。写作 "{gcode 变量名}"。
    /// </summary>
    public class UDVGCodeValue : IUDVGCodeValue
    {
        private double value;
        private string variablename = string.Empty;
        private string targetobjectname = string.Empty;

        /// <summary>
        /// A repeated value returns early without an event. The comparison is exact, so writing 1.0
        /// twice raises the event only once.
        /// </summary>
        public double Value { get { return value; } set { if (this.value == value) return; this.value = value; IvProp(nameof(Value)); } }
        object IUDVValue.Value { get { return Value; } set { Value = Convert.ToDouble(value); } }
        public string VariableName { get { return variablename; } set { variablename = value; IvProp(nameof(VariableName)); } }
        public string TargetObjectName { get { return targetobjectname; } set { targetobjectname = value; IvProp(nameof(TargetObjectName)); } }

        public override string ToString()
        {
            // Doubled braces print literal braces: VariableName "X" gives "{gcode X}".
            // TargetObjectName does not appear in the text.
            return string.Format("{{gcode {0}}}", VariableName);
        }

        public override bool Equals(object obj)
        {
            // The current reading is not part of equality; two values are equal when they watch
            // the same variable on the same target.
            return obj is UDVGCodeValue that && string.Equals(VariableName, that.VariableName) && string.Equals(TargetObjectName, that.TargetObjectName);
        }

        public override int GetHashCode()
        {
            // Hashing only the variable name stays consistent with Equals, since equal values
            // always share that name.
            return (VariableName ?? string.Empty).GetHashCode();
        }

        public IUDVValue<double> Clone()
        {
            // The copy carries the current reading as well, and starts with no subscribers.
            return new UDVGCodeValue() { VariableName = VariableName, TargetObjectName = TargetObjectName, Value = Value };
        }

        IUDVValue IUDVValue.Clone() { return Clone(); }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>The part of an animated value that does not depend on its type.</summary>
    public abstract class UDVAnimValue
    {
        private bool repeat;

        /// <summary>Starts again at From after reaching To.</summary>
        public bool Repeat { get { return repeat; } set { repeat = value; IvProp(nameof(Repeat)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A public property of a plug-in object: reads and writes go to the property through
    /// reflection, on the thread that made this value. Written "{pluginobject 属性,Assembly=插件,Source=对象}".
    /// </summary>
    public abstract class UDVPluginObjectMember : DispatcherObject, IUDVPluginObjectMember
    {
        private IPlugin plugin;
        private IPluginObject pluginobject;
        private PropertyInfo propertyinfo;

        public IPlugin Plugin { get { return plugin; } set { plugin = value; IvProp(nameof(Plugin)); } }

        public IPluginObject PluginObject
        {
            get { return pluginobject; }
            set
            {
                // Only objects that implement INotifyPropertyChanged are watched. The old object
                // is unhooked so that its later changes no longer reach this value.
                if (pluginobject is INotifyPropertyChanged old) old.PropertyChanged -= OnPluginObjectPropertyChanged;
                pluginobject = value;
                if (pluginobject is INotifyPropertyChanged now) now.PropertyChanged += OnPluginObjectPropertyChanged;
                IvProp(nameof(PluginObject));
            }
        }

        /// <summary>
        /// Value is raised as well, because the reading now comes from a different property.
        /// </summary>
        public PropertyInfo PropertyInfo { get { return propertyinfo; } set { propertyinfo = value; IvProp(nameof(PropertyInfo)); IvProp(nameof(Value)); } }

        /// <summary>The property's value; null while the object or property is unknown.</summary>
        public object Value
        {
            // The value is read through reflection on every access and is not cached.
            get { return pluginobject == null ? null : propertyinfo?.GetValue(pluginobject); }
            set
            {
                // Writes are dropped until both the object and the property are known; after a
                // write, Value is raised.
                if (pluginobject == null || propertyinfo == null) return;
                propertyinfo.SetValue(pluginobject, value);
                IvProp(nameof(Value));
            }
        }

        public abstract IUDVValue Clone();

        public override string ToString()
        {
            // For property Speed, plugin key P and object key O this gives "{pluginobject
            // Speed,Assembly=P,Source=O}"; unknown parts print as empty.
            return string.Format("{{pluginobject {0},Assembly={1},Source={2}}}", propertyinfo?.Name, plugin?.Key, pluginobject?.Key);
        }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, and the plugin and object must be the same
            // instances, so two subclasses pointing at the same property are not equal.
            return obj is UDVPluginObjectMember that && obj.GetType() == GetType()
                && plugin == that.plugin && pluginobject == that.pluginobject && propertyinfo == that.propertyinfo;
        }

        public override int GetHashCode()
        {
            // The hash comes from the property alone, which equal members share; it is 0 while the
            // property is unknown.
            return propertyinfo?.GetHashCode() ?? 0;
        }

        private void OnPluginObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the watched property is forwarded, and it is forwarded as a Value
            // change.
            if (propertyinfo != null && e.PropertyName == propertyinfo.Name) IvProp(nameof(Value));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 示波器的一条曲线：名称、画笔和值，运行时把值的每次变化按经过的毫秒记入 Data。
    /// </summary>
    public abstract class UDVOscilloscopeItem : IUDVOscilloscopeItem
    {
        private string name = string.Empty;
        private Brush stroke = Brushes.Black;
        /// <summary>
        /// These fields are protected so subclasses can record readings into the curve data and
        /// time them from the start time.
        /// </summary>
        protected MQuickTendencyPath data = new MQuickTendencyPath();
        /// <summary>
        /// The start time defaults to the moment the curve object is made.
        /// </summary>
        protected DateTime starttime = DateTime.Now;

        /// <summary>
        /// The base returns the runtime class name.
        /// </summary>
        public virtual string XName { get { return GetType().Name; } }
        public string Name { get { return name; } set { IvProp0(nameof(Name)); name = value; IvProp1(nameof(Name)); } }
        public Brush Stroke { get { return stroke; } set { IvProp0(nameof(Stroke)); stroke = value; IvProp1(nameof(Stroke)); } }
        public abstract IUDVValue Value { get; set; }
        public MQuickTendencyPath Data { get { return data; } }
        public DateTime StartTime { get { return starttime; } set { IvProp0(nameof(StartTime)); starttime = value; IvProp1(nameof(StartTime)); } }

        /// <summary>The register the monitor watches for this curve, when its value is one.</summary>
        public IValStore Store { get { return (Value as IUDVPlcValue)?.Store; } }
        public int Tick { get; set; }

        public abstract IUDVOscilloscopeItem Clone();
        public abstract void Save(UDVFileStored fs, XElement xe);
        public abstract void Load(UDVFileStored fs, XElement xe);

        /// <summary>Records the value's present reading; the monitor calls it when the register changed.</summary>
        public abstract void IvValueChanged();

        /// <summary>Makes the curve an element stands for by its type name ("Int32", "Single", ...); null for another name.</summary>
        public static UDVOscilloscopeItem LoadXml(UDVFileStored fs, XElement xe)
        {
            UDVOscilloscopeItem item;
            // Upper-casing makes the match case-insensitive, so both "int32" and "Int32" pick the
            // int curve.
            switch (xe.Name.LocalName.ToUpperInvariant())
            {
                case "BOOLEAN": item = new UDVOscilloscopeItem<bool>(); break;
                case "UINT16": item = new UDVOscilloscopeItem<ushort>(); break;
                case "INT16": item = new UDVOscilloscopeItem<short>(); break;
                case "UINT32": item = new UDVOscilloscopeItem<uint>(); break;
                case "INT32": item = new UDVOscilloscopeItem<int>(); break;
                case "SINGLE": item = new UDVOscilloscopeItem<float>(); break;
                case "DOUBLE": item = new UDVOscilloscopeItem<double>(); break;
                // An unknown name returns before anything is read from the element.
                default: return null;
            }
            // The curve is made first and then loads its own settings through the abstract Load.
            item.Load(fs, xe);
            return item;
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
