/*
 * Holds the state shared by every visual object: tree position, layout, brushes, enabled and
 * visible values, conditional styles, and the XAML style and template. Each setter raises
 * PropertyChanging before and PropertyChanged after it stores its field. Copying goes through
 * Create plus the virtual Load and LoadCommon pair, which subclasses extend by calling the base
 * first. Saving takes two passes over a file object: Counter tallies each value so the file learns
 * its most frequent one, then Save writes only the values that differ. Load starts from those same
 * frequent values and overrides them from the attributes it finds. Style and template stay as keys
 * during loading and are resolved by LoadXamlResource once the object can reach its project.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 用户定义视觉对象的基类：位置、外观、可用与可见值、条件样式，以及按文件常用值压缩的XML存取。
    /// </summary>
    public abstract class UDVObject : IUDVObject, IUDVFileHandle
    {
        /// <summary>
        /// Assigned by containers through the internal Parent setter; null for a root or a detached
        /// object.
        /// </summary>
        private IUDVObject parent;
        /// <summary>Set on the root panel of a screen, so that every object below finds its screen.</summary>
        internal UDVScreen ownerscreen;
        private Enum_UDVFlag flags = Enum_UDVFlag.None;
        private string name = string.Empty;
        /// <summary>
        /// Default placement of a new object: at the origin, 100 wide and 30 high.
        /// </summary>
        private Rect rect = new Rect(0, 0, 100, 30);
        private Thickness margin;
        private bool sizetocontent;
        private Brush background;
        private Brush foreground = Brushes.Black;
        private VerticalAlignment verticalalignment = VerticalAlignment.Stretch;
        private HorizontalAlignment horizontalalignment = HorizontalAlignment.Stretch;
        /// <summary>
        /// Enabled and visible start as a constant true, which is the state Save leaves out of the
        /// file.
        /// </summary>
        private IUDVValue<bool> isenabled = new UDVValue<bool>() { Value = true };
        private IUDVValue<bool> isvisible = new UDVValue<bool>() { Value = true };
        private UDVStyleSelector styles = new UDVStyleSelector();
        private bool resizewidthfollowscreen, resizeheightfollowscreen, movexfollowscreen, moveyfollowscreen;
        private double widthlesszero, heightlesszero;
        private IUDVXamlStyle style;
        private IUDVXamlControlTemplate template;
        /// <summary>
        /// Keys of the assigned style and template; these are written to the file instead of the
        /// objects themselves and looked up again by LoadXamlResource.
        /// </summary>
        private string stylekey, templatekey;

        #region tree

        public IUDVObject Parent
        {
            get { return parent; }
            internal set { IvProp0(nameof(Parent)); parent = value; IvProp1(nameof(Parent)); }
        }

        public UDVScreen Screen
        {
            get
            {
                // Climbs to the top of the tree, where only the top object's ownerscreen counts,
                // so an object whose topmost ancestor carries no screen gets null.
                IUDVObject root = this;
                while (root.Parent != null) root = root.Parent;
                return (root as UDVObject)?.ownerscreen;
            }
        }
        IUDVScreen IUDVObject.Screen { get { return Screen; } }

        /// <summary>
        /// Null when the object has no screen or when the screen's parent is not a UDVProject.
        /// </summary>
        public UDVProject Project { get { return Screen?.Parent as UDVProject; } }
        IUDVProject IUDVObject.Project { get { return Project; } }

        /// <summary>Takes this object out of its parent, whatever kind of container that is.</summary>
        public virtual void ParentRemoveThis()
        {
            // UDVPanel.Remove takes the object out of the child list and clears its Parent. A
            // content control gives up its content only when that content is this object; in every
            // other case only the back reference is cleared.
            if (parent is IUDVPanel) ((IUDVPanel)parent).Remove(this);
            else if (parent is IUDVContentControl && ((IUDVContentControl)parent).Content == this) ((IUDVContentControl)parent).Content = null;
            else Parent = null;
        }

        public bool IsChildOf(IUDVObject that)
        {
            // Starts at the parent, so an object is not its own child; the result is true for an
            // ancestor at any depth.
            for (IUDVObject p = parent; p != null; p = p.Parent)
                if (p == that) return true;
            return false;
        }

        /// <summary>
        /// The object that moves when this one is dragged: the outermost ancestor below the screen's
        /// root whose children are combined into one unit, else this object itself.
        /// </summary>
        public IUDVObject FindMovableAncestor()
        {
            IUDVObject movable = this;
            // The loop stops before the root, and a higher match overwrites a lower one. Example:
            // for root R, then combined panel A, then combined panel B, then this object, p=B sets
            // movable to B, p=A sets it to A, and at R the loop stops, so A is returned even if R
            // is combined.
            for (IUDVObject p = parent; p != null && p.Parent != null; p = p.Parent)
                if ((p as IUDVPanel)?.Combined == true || (p as IUDVContentControl)?.Combined == true)
                    movable = p;
            return movable;
        }

        #endregion

        #region properties

        /// <summary>
        /// Each setter raises PropertyChanging before the store and PropertyChanged after it, even
        /// when the new value equals the old one.
        /// </summary>
        public Enum_UDVFlag Flags { get { return flags; } set { IvProp0(nameof(Flags)); flags = value; IvProp1(nameof(Flags)); } }
        public string Name { get { return name; } set { IvProp0(nameof(Name)); name = value; IvProp1(nameof(Name)); } }
        public virtual Rect Rect { get { return rect; } set { IvProp0(nameof(Rect)); rect = value; IvProp1(nameof(Rect)); } }
        public Thickness Margin { get { return margin; } set { IvProp0(nameof(Margin)); margin = value; IvProp1(nameof(Margin)); } }
        public virtual bool SizeToContent { get { return sizetocontent; } set { IvProp0(nameof(SizeToContent)); sizetocontent = value; IvProp1(nameof(SizeToContent)); } }
        public Brush Background { get { return background; } set { IvProp0(nameof(Background)); background = value; IvProp1(nameof(Background)); } }
        public Brush Foreground { get { return foreground; } set { IvProp0(nameof(Foreground)); foreground = value; IvProp1(nameof(Foreground)); } }
        public VerticalAlignment VerticalAlignment { get { return verticalalignment; } set { IvProp0(nameof(VerticalAlignment)); verticalalignment = value; IvProp1(nameof(VerticalAlignment)); } }
        public HorizontalAlignment HorizontalAlignment { get { return horizontalalignment; } set { IvProp0(nameof(HorizontalAlignment)); horizontalalignment = value; IvProp1(nameof(HorizontalAlignment)); } }
        public IUDVValue<bool> IsEnabled { get { return isenabled; } set { IvProp0(nameof(IsEnabled)); isenabled = value; IvProp1(nameof(IsEnabled)); } }
        public IUDVValue<bool> IsVisible { get { return isvisible; } set { IvProp0(nameof(IsVisible)); isvisible = value; IvProp1(nameof(IsVisible)); } }
        public UDVStyleSelector Styles { get { return styles; } }
        IUDVStyleSelector IUDVObject.Styles { get { return styles; } }
        public bool ResizeWidthFollowScreen { get { return resizewidthfollowscreen; } set { IvProp0(nameof(ResizeWidthFollowScreen)); resizewidthfollowscreen = value; IvProp1(nameof(ResizeWidthFollowScreen)); } }
        public bool ResizeHeightFollowScreen { get { return resizeheightfollowscreen; } set { IvProp0(nameof(ResizeHeightFollowScreen)); resizeheightfollowscreen = value; IvProp1(nameof(ResizeHeightFollowScreen)); } }
        public bool MoveXFollowScreen { get { return movexfollowscreen; } set { IvProp0(nameof(MoveXFollowScreen)); movexfollowscreen = value; IvProp1(nameof(MoveXFollowScreen)); } }
        public bool MoveYFollowScreen { get { return moveyfollowscreen; } set { IvProp0(nameof(MoveYFollowScreen)); moveyfollowscreen = value; IvProp1(nameof(MoveYFollowScreen)); } }
        public double WidthLessZero { get { return widthlesszero; } set { IvProp0(nameof(WidthLessZero)); widthlesszero = value; IvProp1(nameof(WidthLessZero)); } }
        public double HeightLessZero { get { return heightlesszero; } set { IvProp0(nameof(HeightLessZero)); heightlesszero = value; IvProp1(nameof(HeightLessZero)); } }

        /// <summary>
        /// The WPF control type this object is shown as; subclasses override it for their own kind.
        /// </summary>
        public virtual Type WpfTargetType { get { return typeof(System.Windows.Controls.ContentControl); } }

        public IUDVXamlStyle Style
        {
            get { return style; }
            // The key is taken from the new value when it is a XAML object, and becomes null
            // otherwise, so the key that is saved follows the assigned style.
            set { IvProp0(nameof(Style)); style = value; stylekey = (value as IUDVXamlObject)?.Key; IvProp1(nameof(Style)); }
        }

        public IUDVXamlControlTemplate Template
        {
            get { return template; }
            set { IvProp0(nameof(Template)); template = value; templatekey = (value as IUDVXamlObject)?.Key; IvProp1(nameof(Template)); }
        }

        /// <summary>The element name this object is saved under.</summary>
        public virtual string XName { get { return GetType().Name; } }

        #endregion

        #region copy

        public abstract IUDVObject Create();

        public virtual IUDVObject Clone()
        {
            // Create gives a fresh object of the same concrete kind, and the virtual Load then
            // copies the full state through every override.
            IUDVObject obj = Create();
            obj.Load(this);
            return obj;
        }

        public virtual IUDVObject CloneCommon()
        {
            // Only LoadCommon is applied, so the copy keeps its default name, Rect, flags, enabled
            // and visible values, and an empty style list.
            IUDVObject obj = Create();
            obj.LoadCommon(this);
            return obj;
        }

        /// <summary>Copies the whole state: the shared members (LoadCommon) and this object's own.</summary>
        public virtual void Load(IUDVObject that)
        {
            // LoadCommon is virtual, so a subclass's shared settings are copied here before that
            // subclass's own Load override continues.
            LoadCommon(that);
            Flags = that.Flags;
            Name = that.Name;
            Rect = that.Rect;
            IsEnabled = that.IsEnabled?.Clone();
            IsVisible = that.IsVisible?.Clone();
            // Styles are cleared first, so the copy replaces this object's list rather than
            // appending to it. A UDVStyle is added as its clone, any other style as the same
            // instance, and a null selector copies as no styles and disabled.
            styles.Clear();
            foreach (IUDVStyle s in Enumerable.Range(0, that.Styles?.Count ?? 0).Select(i => that.Styles[i]))
                styles.Add((s as UDVStyle)?.Clone() ?? s);
            styles.IsEnabled = that.Styles?.IsEnabled ?? false;
        }

        /// <summary>Copies the appearance and layout that objects of any kind share.</summary>
        public virtual void LoadCommon(IUDVObject that)
        {
            Margin = that.Margin;
            SizeToContent = that.SizeToContent;
            // Brush.Clone gives this object its own modifiable brush, so a later change to one
            // object's brush does not alter the other's.
            Background = that.Background?.Clone();
            Foreground = that.Foreground?.Clone();
            VerticalAlignment = that.VerticalAlignment;
            HorizontalAlignment = that.HorizontalAlignment;
            ResizeWidthFollowScreen = that.ResizeWidthFollowScreen;
            ResizeHeightFollowScreen = that.ResizeHeightFollowScreen;
            MoveXFollowScreen = that.MoveXFollowScreen;
            MoveYFollowScreen = that.MoveYFollowScreen;
            WidthLessZero = that.WidthLessZero;
            HeightLessZero = that.HeightLessZero;
            // Style and Template are shared by reference, and going through the setters also
            // copies their keys.
            Style = that.Style;
            Template = that.Template;
        }

        /// <summary>Resolves what loading left as names (plug-ins, resources); run once the object sits in its project.</summary>
        public virtual void LoadInstance()
        {
            LoadXamlResource();
        }

        /// <summary>Looks up the saved Style and Template keys in the project's XAML resources.</summary>
        public virtual void LoadXamlResource()
        {
            IUDVXamlResources res = Project?.XamlResources;
            // Without a project, for example while the object is not yet under a project's screen,
            // nothing is looked up and no change is raised.
            if (res == null) return;
            // A key that finds nothing, or finds an object of the wrong type, keeps the current
            // style. The field is set directly, so stylekey stays as it was loaded.
            if (!string.IsNullOrEmpty(stylekey)) style = res.GetObject(stylekey) as IUDVXamlStyle ?? style;
            if (!string.IsNullOrEmpty(templatekey)) template = res.GetObject(templatekey) as IUDVXamlControlTemplate ?? template;
            // PropertyChanged is raised for both properties even when nothing changed, and no
            // PropertyChanging comes before it.
            IvProp1(nameof(Style));
            IvProp1(nameof(Template));
        }

        public virtual void Dispose()
        {
            // Dropping every subscriber releases the references this object held to its listeners,
            // and nothing is notified after disposal.
            PropertyChanging = null;
            PropertyChanged = null;
        }

        #endregion

        #region file

        public virtual void Counter(UDVFileStored fs)
        {
            // Each value is tallied under its property name. Name, Rect, the two LessZero values,
            // enabled, visible and the style keys are not counted, because Save writes them by
            // their own rules. Every object in the file has to be counted before any Save compares
            // against the tally.
            fs.PropCountUp(nameof(Flags), Flags);
            fs.PropCountUp(nameof(Margin), Margin);
            fs.PropCountUp(nameof(SizeToContent), SizeToContent);
            // Brushes are wrapped so they are tallied and compared through UDVEquatableBrush's
            // equality rather than by reference.
            fs.PropCountUp(nameof(Background), new UDVEquatableBrush(Background));
            fs.PropCountUp(nameof(Foreground), new UDVEquatableBrush(Foreground));
            fs.PropCountUp(nameof(VerticalAlignment), VerticalAlignment);
            fs.PropCountUp(nameof(HorizontalAlignment), HorizontalAlignment);
            fs.PropCountUp(nameof(ResizeWidthFollowScreen), ResizeWidthFollowScreen);
            fs.PropCountUp(nameof(ResizeHeightFollowScreen), ResizeHeightFollowScreen);
            fs.PropCountUp(nameof(MoveXFollowScreen), MoveXFollowScreen);
            fs.PropCountUp(nameof(MoveYFollowScreen), MoveYFollowScreen);
        }

        /// <summary>
        /// Name and Rect are always written; the values Counter counted only where they differ from
        /// the file's most frequent value.
        /// </summary>
        public virtual void Save(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush convbrush = new QConverter_Brush();
            // An empty name writes no attribute, and Load then keeps whatever name the object
            // already had.
            if (!string.IsNullOrEmpty(Name)) xe.SetV(nameof(Name), Name);
            xe.SetV(nameof(Rect), Rect.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Example: if Counter saw Flags None on 9 objects and another value on 1, only that
            // one object writes a Flags attribute. Load then sets None on all ten, and the
            // attribute overrides it on the one.
            if (Flags != fs.PropMostlyOften<Enum_UDVFlag>(nameof(Flags))) xe.SetV(nameof(Flags), Flags.ToString());
            if (Margin != fs.PropMostlyOften<Thickness>(nameof(Margin))) xe.SetV(nameof(Margin), new QConverter_Thickness().ToTarget(Margin));
            if (SizeToContent != fs.PropMostlyOften<bool>(nameof(SizeToContent))) xe.SetB(nameof(SizeToContent), SizeToContent);
            if (!new UDVEquatableBrush(Background).Equals(fs.PropMostlyOften<UDVEquatableBrush>(nameof(Background)))) xe.SetV(nameof(Background), convbrush.ToTarget(Background));
            if (!new UDVEquatableBrush(Foreground).Equals(fs.PropMostlyOften<UDVEquatableBrush>(nameof(Foreground)))) xe.SetV(nameof(Foreground), convbrush.ToTarget(Foreground));
            if (VerticalAlignment != fs.PropMostlyOften<VerticalAlignment>(nameof(VerticalAlignment))) xe.SetV(nameof(VerticalAlignment), VerticalAlignment.ToString());
            if (HorizontalAlignment != fs.PropMostlyOften<HorizontalAlignment>(nameof(HorizontalAlignment))) xe.SetV(nameof(HorizontalAlignment), HorizontalAlignment.ToString());
            if (ResizeWidthFollowScreen != fs.PropMostlyOften<bool>(nameof(ResizeWidthFollowScreen))) xe.SetB(nameof(ResizeWidthFollowScreen), ResizeWidthFollowScreen);
            if (ResizeHeightFollowScreen != fs.PropMostlyOften<bool>(nameof(ResizeHeightFollowScreen))) xe.SetB(nameof(ResizeHeightFollowScreen), ResizeHeightFollowScreen);
            if (MoveXFollowScreen != fs.PropMostlyOften<bool>(nameof(MoveXFollowScreen))) xe.SetB(nameof(MoveXFollowScreen), MoveXFollowScreen);
            if (MoveYFollowScreen != fs.PropMostlyOften<bool>(nameof(MoveYFollowScreen))) xe.SetB(nameof(MoveYFollowScreen), MoveYFollowScreen);
            // These two values are not counted, so zero serves as the fixed default that is left
            // out of the file.
            if (WidthLessZero != 0) xe.SetV(nameof(WidthLessZero), WidthLessZero.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (HeightLessZero != 0) xe.SetV(nameof(HeightLessZero), HeightLessZero.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // A value that is a constant true is the default and needs no attribute.
            if (IsEnabled != null && !(IsEnabled is UDVValue<bool> && IsEnabled.Value)) xe.SetV(nameof(IsEnabled), IsEnabled.ToString());
            if (IsVisible != null && !(IsVisible is UDVValue<bool> && IsVisible.Value)) xe.SetV(nameof(IsVisible), IsVisible.ToString());
            if (!string.IsNullOrEmpty(stylekey)) xe.SetV(nameof(Style), stylekey);
            if (!string.IsNullOrEmpty(templatekey)) xe.SetV(nameof(Template), templatekey);
            // The Styles sub-element is written only when there is a style to restore or the
            // selector is enabled.
            if (styles.Count > 0 || styles.IsEnabled) styles.Save(xe.AddC(nameof(Styles)));
        }

        public virtual void Load(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush convbrush = new QConverter_Brush();
            // Every counted value starts at the file's most frequent one, which is what a missing
            // attribute means after Save.
            Flags = fs.PropMostlyOften<Enum_UDVFlag>(nameof(Flags));
            Margin = fs.PropMostlyOften<Thickness>(nameof(Margin));
            SizeToContent = fs.PropMostlyOften<bool>(nameof(SizeToContent));
            Background = fs.PropMostlyOften<UDVEquatableBrush>(nameof(Background)).Brush;
            Foreground = fs.PropMostlyOften<UDVEquatableBrush>(nameof(Foreground)).Brush;
            VerticalAlignment = fs.PropMostlyOften<VerticalAlignment>(nameof(VerticalAlignment));
            HorizontalAlignment = fs.PropMostlyOften<HorizontalAlignment>(nameof(HorizontalAlignment));
            ResizeWidthFollowScreen = fs.PropMostlyOften<bool>(nameof(ResizeWidthFollowScreen));
            ResizeHeightFollowScreen = fs.PropMostlyOften<bool>(nameof(ResizeHeightFollowScreen));
            MoveXFollowScreen = fs.PropMostlyOften<bool>(nameof(MoveXFollowScreen));
            MoveYFollowScreen = fs.PropMostlyOften<bool>(nameof(MoveYFollowScreen));
            // Attributes that this switch does not know pass through untouched, so subclasses can
            // read their own attributes from the same element.
            foreach (XAttribute xa in xe.Attributes())
            {
                // A value that cannot be parsed keeps the default set above.
                try
                {
                    switch (xa.Name.LocalName)
                    {
                        case nameof(Name): Name = xa.Value; break;
                        case nameof(Rect): Rect = Rect.Parse(xa.Value); break;
                        case nameof(Flags): Flags = (Enum_UDVFlag)Enum.Parse(typeof(Enum_UDVFlag), xa.Value); break;
                        case nameof(Margin): Margin = new QConverter_Thickness().ToSource(xa.Value); break;
                        case nameof(SizeToContent): SizeToContent = bool.Parse(xa.Value); break;
                        case nameof(Background): Background = convbrush.ToSource(xa.Value); break;
                        case nameof(Foreground): Foreground = convbrush.ToSource(xa.Value); break;
                        case nameof(VerticalAlignment): VerticalAlignment = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), xa.Value); break;
                        case nameof(HorizontalAlignment): HorizontalAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), xa.Value); break;
                        case nameof(ResizeWidthFollowScreen): ResizeWidthFollowScreen = bool.Parse(xa.Value); break;
                        case nameof(ResizeHeightFollowScreen): ResizeHeightFollowScreen = bool.Parse(xa.Value); break;
                        case nameof(MoveXFollowScreen): MoveXFollowScreen = bool.Parse(xa.Value); break;
                        case nameof(MoveYFollowScreen): MoveYFollowScreen = bool.Parse(xa.Value); break;
                        case nameof(WidthLessZero): WidthLessZero = double.Parse(xa.Value, System.Globalization.CultureInfo.InvariantCulture); break;
                        case nameof(HeightLessZero): HeightLessZero = double.Parse(xa.Value, System.Globalization.CultureInfo.InvariantCulture); break;
                        case nameof(IsEnabled): IsEnabled = UDVValue<bool>.Parse(xa.Value); break;
                        case nameof(IsVisible): IsVisible = UDVValue<bool>.Parse(xa.Value); break;
                        // Only the keys are stored here; the objects are looked up later by
                        // LoadXamlResource, once the project is reachable.
                        case nameof(Style): stylekey = xa.Value; break;
                        case nameof(Template): templatekey = xa.Value; break;
                    }
                }
                catch (Exception) { }
            }
            // Styles are read only when the sub-element exists; otherwise the selector keeps its
            // current content.
            XElement xstyles = xe.Element(nameof(Styles));
            if (xstyles != null) styles.Load(xstyles);
        }

        /// <summary>Object types, by the element name they are saved under.</summary>
        private static Dictionary<string, Type> xnametypes;

        /// <summary>
        /// Makes the object an element stands for, by its name, and loads it; null for an element
        /// that names no object.
        /// </summary>
        public static UDVObject LoadXml(UDVFileStored fs, XElement xe)
        {
            // The name-to-type table is built on first use from the concrete, non-generic
            // UDVObject types in this assembly that have a public parameterless constructor. It is
            // stored in the static field only once it is complete.
            if (xnametypes == null)
            {
                var types = new Dictionary<string, Type>();
                foreach (Type t in typeof(UDVObject).Assembly.GetTypes())
                {
                    if (t.IsAbstract || t.IsGenericTypeDefinition || !typeof(UDVObject).IsAssignableFrom(t)) continue;
                    // Every named object is saved under its own type name (XName).
                    if (t.GetConstructor(Type.EmptyTypes) != null) types[t.Name] = t;
                }
                xnametypes = types;
            }
            Type type;
            // An element whose name matches no known type yields null, so that callers can skip
            // such elements.
            if (!xnametypes.TryGetValue(xe.Name.LocalName, out type)) return null;
            // Activator uses the parameterless constructor checked above, and the new object then
            // fills itself from the element through its own Load override.
            UDVObject obj = (UDVObject)Activator.CreateInstance(type);
            obj.Load(fs, xe);
            return obj;
        }

        #endregion

        #region notify

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised before a property's field changes.</summary>
        protected void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>Raised after a property's field changed.</summary>
        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
