/*
 * Holds the conditional parts of a screen object. These are styles that give a background and
 * foreground under a bool condition, an ordered selector of such styles, and triggers that pair a
 * condition with an object to show. Triggers are gathered in a triggers group, which is itself an
 * object. Style and trigger setters raise PropertyChanging before the change and PropertyChanged
 * after it. Copies go through Load(that), which clones conditions, brushes and objects rather than
 * sharing them. Conditions are written to XML as their text and read back through
 * UDVValue<bool>.Parse, and the group hangs each shown object below itself.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 条件样式：Condition 成立时对象取用此样式的背景与前景。
    /// </summary>
    public class UDVStyle : IUDVStyle
    {
        private string name = string.Empty;
        /// <summary>
        /// A new style starts with a constant false condition rather than null.
        /// </summary>
        private IUDVValue<bool> condition = new UDVValue<bool>() { Value = false };
        private Brush background;
        private Brush foreground;

        /// <summary>
        /// Changing is raised while the old value is still in place, so a listener can unhook from
        /// it before the new one arrives.
        /// </summary>
        public string Name { get { return name; } set { IvProp0(nameof(Name)); name = value; IvProp1(nameof(Name)); } }
        public IUDVValue<bool> Condition { get { return condition; } set { IvProp0(nameof(Condition)); condition = value; IvProp1(nameof(Condition)); } }
        public Brush Background { get { return background; } set { IvProp0(nameof(Background)); background = value; IvProp1(nameof(Background)); } }
        public Brush Foreground { get { return foreground; } set { IvProp0(nameof(Foreground)); foreground = value; IvProp1(nameof(Foreground)); } }

        public UDVStyle Clone()
        {
            UDVStyle ret = new UDVStyle();
            // Load(IUDVStyle) fills the fresh style with clones, so the copy's condition and
            // brushes can change without touching this one.
            ret.Load(this);
            return ret;
        }

        /// <summary>Takes the other style's settings, with its own condition and brushes.</summary>
        public void Load(IUDVStyle that)
        {
            Name = that.Name;
            // Null parts stay null; Brush.Clone gives a modifiable copy, even of a frozen brush.
            Condition = that.Condition?.Clone();
            Background = that.Background?.Clone();
            Foreground = that.Foreground?.Clone();
        }

        public void Save(XElement xe)
        {
            QConverter_Brush conv = new QConverter_Brush();
            xe.SetV(nameof(Name), Name);
            // A null condition or brush writes no attribute. The condition is stored as its
            // ToString text, which UDVValue<bool>.Parse reads back in Load.
            if (Condition != null) xe.SetV(nameof(Condition), Condition.ToString());
            if (Background != null) xe.SetV(nameof(Background), conv.ToTarget(Background));
            if (Foreground != null) xe.SetV(nameof(Foreground), conv.ToTarget(Foreground));
        }

        public void Load(XElement xe)
        {
            QConverter_Brush conv = new QConverter_Brush();
            // Only attributes present are applied and unknown ones are skipped. A missing
            // attribute therefore keeps the style's current value, such as the default false
            // condition of a new style.
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case nameof(Name): Name = xa.Value; break;
                    case nameof(Condition): Condition = UDVValue<bool>.Parse(xa.Value); break;
                    case nameof(Background): Background = conv.ToSource(xa.Value); break;
                    case nameof(Foreground): Foreground = conv.ToSource(xa.Value); break;
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        protected void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// 样式选择器：按顺序的条件样式，启用时第一个条件成立的样式生效。
    /// </summary>
    public class UDVStyleSelector : IUDVStyleSelector
    {
        private ObservableCollection<IUDVStyle> styles = new ObservableCollection<IUDVStyle>();
        private bool isenabled;

        public UDVStyleSelector()
        {
            // The collection's events are passed on with this selector as sender. Changes made
            // through Styles raise them too, since Styles is the same collection.
            styles.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public bool IsEnabled { get { return isenabled; } set { isenabled = value; IvProp(nameof(IsEnabled)); } }
        public IList<IUDVStyle> Styles { get { return styles; } }
        public int Count { get { return styles.Count; } }
        public IUDVStyle this[int id] { get { return styles[id]; } }

        public void Add(IUDVStyle style) { styles.Add(style); }
        public void Remove(IUDVStyle style) { styles.Remove(style); }
        public void Clear() { styles.Clear(); }

        public void Save(XElement xe)
        {
            xe.SetB(nameof(IsEnabled), IsEnabled);
            // Only UDVStyle entries are written, each as a "UDVStyle" child element; other
            // IUDVStyle types are left out of the file.
            foreach (IUDVStyle style in styles)
                if (style is UDVStyle) ((UDVStyle)style).Save(xe.AddC(nameof(UDVStyle)));
        }

        public void Load(XElement xe)
        {
            // A missing IsEnabled reads as false. Clear then raises one Reset before each loaded
            // style raises its own Add.
            IsEnabled = xe.GetB(nameof(IsEnabled), false);
            Clear();
            foreach (XElement xstyle in xe.Elements(nameof(UDVStyle)))
            {
                UDVStyle style = new UDVStyle();
                style.Load(xstyle);
                Add(style);
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// 触发器：Condition 成立时显示 Value 对象。
    /// </summary>
    public class UDVTrigger : IUDVTrigger
    {
        private string name = string.Empty;
        /// <summary>
        /// As with a style, a new trigger starts with a constant false condition.
        /// </summary>
        private IUDVValue<bool> condition = new UDVValue<bool>() { Value = false };
        private IUDVObject value;

        public string Name { get { return name; } set { IvProp0(nameof(Name)); name = value; IvProp1(nameof(Name)); } }
        public IUDVValue<bool> Condition { get { return condition; } set { IvProp0(nameof(Condition)); condition = value; IvProp1(nameof(Condition)); } }
        public IUDVObject Value { get { return value; } set { IvProp0(nameof(Value)); this.value = value; IvProp1(nameof(Value)); } }

        /// <summary>A copy with its own condition and object.</summary>
        public UDVTrigger Clone()
        {
            UDVTrigger ret = new UDVTrigger();
            ret.Load(this);
            return ret;
        }

        /// <summary>Takes the other trigger's name, and copies of its condition and object.</summary>
        public void Load(IUDVTrigger that)
        {
            Name = that.Name;
            Condition = that.Condition?.Clone();
            // Value is cloned too, so the copy owns its own object and a group can reparent it
            // without moving the original.
            Value = that.Value?.Clone();
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        protected void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// 触发器组：按顺序的触发器，运行时显示第一个条件成立的触发器的对象（多状态的内容）。
    /// </summary>
    public class UDVTriggersGroup : UDVObject, IUDVTriggersGroup
    {
        private ObservableCollection<IUDVTrigger> triggers = new ObservableCollection<IUDVTrigger>();

        public UDVTriggersGroup()
        {
            // As in the selector, collection events are forwarded with the group as sender.
            triggers.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public override string ToString()
        {
            return "触发器组";
        }

        public int Count { get { return triggers.Count; } }
        public IUDVTrigger this[int id] { get { return triggers[id]; } }

        public void Add(IUDVTrigger trigger)
        {
            // A null trigger is ignored. The trigger's Value must be set before it is added, since
            // the Parent link is set only here.
            if (trigger == null) return;
            triggers.Add(trigger);
            // The shown object hangs below the group, so that it finds its screen and project.
            if (trigger.Value is UDVObject obj) obj.Parent = this;
        }

        public void Remove(IUDVTrigger trigger)
        {
            // Parent is cleared only if the object still hangs below this group, so an object
            // moved elsewhere keeps its new parent. A trigger that is not in the group changes
            // nothing.
            if (triggers.Remove(trigger) && trigger.Value is UDVObject obj && obj.Parent == this) obj.Parent = null;
        }

        public void RemoveTriggerOf(IUDVObject obj)
        {
            // Matches by reference, and every trigger showing the object is removed; the loop runs
            // over a copy because Remove changes the list.
            foreach (IUDVTrigger trigger in triggers.Where(_t => _t.Value == obj).ToList()) Remove(trigger);
        }

        public void Clear()
        {
            // Removing one by one, rather than calling triggers.Clear(), unparents each object and
            // raises a Remove event for each trigger instead of one Reset.
            foreach (IUDVTrigger trigger in triggers.ToList()) Remove(trigger);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public override IUDVObject Create()
        {
            return new UDVTriggersGroup();
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            // Base settings are taken from any object, triggers only from another group.
            // UDVTrigger entries are cloned with their conditions and objects; other trigger types
            // are added as the same instance.
            if (!(_that is UDVTriggersGroup)) return;
            Clear();
            foreach (IUDVTrigger trigger in ((UDVTriggersGroup)_that).triggers)
                Add(trigger is UDVTrigger ? ((UDVTrigger)trigger).Clone() : trigger);
        }

        public override void LoadInstance()
        {
            base.LoadInstance();
            // Every trigger's object is prepared after the group itself, whatever its condition.
            foreach (IUDVTrigger trigger in triggers) trigger.Value?.LoadInstance();
        }

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            // Objects that are not UDVObject are skipped here, as they are in Save.
            foreach (IUDVTrigger trigger in triggers) (trigger.Value as UDVObject)?.Counter(fs);
        }

        /// <summary>Each trigger is a "UDVTrigger" element with its object as the child element.</summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            foreach (IUDVTrigger trigger in triggers)
            {
                XElement xt = xe.AddC(nameof(UDVTrigger));
                xt.SetV(nameof(UDVTrigger.Name), trigger.Name);
                if (trigger.Condition != null) xt.SetV(nameof(UDVTrigger.Condition), trigger.Condition.ToString());
                // The object goes in a child element named by its own XName; a trigger without a
                // UDVObject writes only Name and Condition.
                if (trigger.Value is UDVObject obj) obj.Save(fs, xt.AddC(obj.XName));
            }
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            Clear();
            foreach (XElement xt in xe.Elements(nameof(UDVTrigger)))
            {
                // A missing Name reads as empty; a missing or empty Condition keeps the new
                // trigger's false condition.
                UDVTrigger trigger = new UDVTrigger() { Name = xt.GetV(nameof(UDVTrigger.Name)) ?? string.Empty };
                string condition = xt.GetV(nameof(UDVTrigger.Condition));
                if (!string.IsNullOrEmpty(condition)) trigger.Condition = UDVValue<bool>.Parse(condition);
                // The first child element that LoadXml turns into an object becomes the trigger's
                // Value, and later children are ignored. A trigger with no such child is still
                // added, with a null Value.
                foreach (XElement xo in xt.Elements())
                {
                    UDVObject obj = LoadXml(fs, xo);
                    if (obj != null) { trigger.Value = obj; break; }
                }
                // Added after Value is set, so Add hangs the loaded object below this group.
                Add(trigger);
            }
        }
    }
}
