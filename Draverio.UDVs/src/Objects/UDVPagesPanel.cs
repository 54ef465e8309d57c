/*
 * Models a paged panel whose WPF counterpart is a TabControl, with styling properties for the page
 * titles and a text title per child page. Titles and their change listeners sit in static
 * dictionaries keyed by the child object, so every panel instance reads and writes the same maps.
 * Each property setter wraps its assignment in IvProp0/IvProp1. Counter records each styling value
 * into the file's tallies with PropCountUp. Save and Load then compare against, or default to, the
 * most frequent value PropMostlyOften reports for each key, so only deviations appear in the XML.
 * Per-child titles travel as an attached attribute on each child's element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.UDVs;
using Draverio.UDVs.Files;
using Draverio.Common.UDVs;
using Draverio.UDVs.Medias;
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Xml.Linq;
using Draverio.Common.Collection;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Converters.Objects;

namespace Draverio.UDVs.Objects
{
    /// <summary> UDV页面编排器 </summary>
    public class UDVPagesPanel : UDVPanel, IUDVPagesPanel
    {
        /// <summary>
        /// The panel's WPF type is TabControl; the children added below are laid out as its pages.
        /// </summary>
        public override Type WpfTargetType => typeof(TabControl);

        /// <summary>
        /// Static, so a title belongs to the child object rather than to the panel holding it; a
        /// child keeps its title in this map even after it is moved to another UDVPagesPanel.
        /// </summary>
        private static Dictionary<IUDVObject, string> titles =
            new Dictionary<IUDVObject, string>();
        /// <summary>
        /// One listener per object, created lazily by AddListener and looked up by
        /// GlobalInvokeTitleChanged to raise "Title" changes.
        /// </summary>
        private static Dictionary<IUDVObject, UDVPropertyChangedListener> titlehandlers =
            new Dictionary<IUDVObject, UDVPropertyChangedListener>();

        /// <summary>
        /// The first subscription for an object creates and stores its listener; later calls add to
        /// the same one. Adding the same handler twice makes it fire twice, following normal event
        /// semantics.
        /// </summary>
        public static void AddListener(IUDVObject obj,
            PropertyChangedEventHandler handler)
        {
            UDVPropertyChangedListener lis = null;
            if (!titlehandlers.TryGetValue(obj, out lis))
            {
                lis = new UDVPropertyChangedListener();
                titlehandlers.Add(obj, lis);
            }
            lis.PropertyChanged += handler;
        }
        /// <summary>
        /// Does nothing when the object never had a listener. The dictionary entry is kept after
        /// the last handler is removed, so a later AddListener reuses it.
        /// </summary>
        public static void RemoveListener(IUDVObject obj,
            PropertyChangedEventHandler handler)
        {
            UDVPropertyChangedListener lis = null;
            if (!titlehandlers.TryGetValue(obj, out lis))
            {
                return;
            }
            lis.PropertyChanged -= handler;
        }
        /// <summary>
        /// Raises a "Title" property change with obj as the sender. Objects that never had a
        /// listener are skipped without error.
        /// </summary>
        protected static void GlobalInvokeTitleChanged(IUDVObject obj)
        {
            UDVPropertyChangedListener lis = null;
            if (!titlehandlers.TryGetValue(obj, out lis))
            {
                return;
            }
            lis.Invoke(obj, new PropertyChangedEventArgs("Title"));
        }
        private UDVPagesTitlePlacement titleplacement;
        private UDVPagesTitleStyle titlestyle;
        private IUDVTextItem titletemplate = new UDVTextItem();
        private IUDVText titlelayout = new UDVText();
        /// <summary>
        /// These initializers are the brush defaults of a freshly created panel. Load replaces them
        /// with the file's most frequent values before reading attributes.
        /// </summary>
        private Brush unactivebackground =
            Brushes.LightGray;
        private Brush mouseoverbackground =
            Brushes.White;
        private Brush selectedbackground =
            Brushes.Transparent;
        private Brush selectedforeground =
            Brushes.Black;
        private Brush selectedfontbrush =
            Brushes.Black;

        public UDVPagesTitlePlacement TitlePlacement
        {
            get { return titleplacement; }
            set { _SetTitlePlacement(value); }
        }
        public UDVPagesTitleStyle TitleStyle
        {
            get { return titlestyle; }
            set { _SetTitleStyle(value); }
        }
        public IUDVTextItem TitleTemplate
        {
            get { return titletemplate; }
            set { _SetTitleTemplate(value); }
        }
        public IUDVText TitleLayout
        {
            get { return titlelayout; }
            set { _SetTitleLayout(value); }
        }
        public Brush UnactiveBackground
        {
            get { return unactivebackground; }
            set { _SetUnactiveBackground(value); }
        }
        public Brush MouseOverBackground
        {
            get { return mouseoverbackground; }
            set { _SetMouseOverBackground(value); }
        }
        public Brush SelectedBackground
        {
            get { return selectedbackground; }
            set { _SetSelectedBackground(value); }
        }
        public Brush SelectedForeground
        {
            get { return selectedforeground; }
            set { _SetSelectedForeground(value); }
        }
        public Brush SelectedFontBrush
        {
            get { return selectedfontbrush; }
            set { _SetSelectedFontBrush(value); }
        }
        public override string ToString()
        {
            return "分页器";
        }
        /// <summary>
        /// Every setter brackets the assignment with IvProp0 and IvProp1 using the property's own
        /// name. There is no equality check, so assigning the current value still runs both calls.
        /// </summary>
        private void _SetTitlePlacement(UDVPagesTitlePlacement value)
        {
            IvProp0("TitlePlacement");
            titleplacement = value;
            IvProp1("TitlePlacement");
        }
        private void _SetTitleStyle(UDVPagesTitleStyle value)
        {
            IvProp0("TitleStyle");
            titlestyle = value;
            IvProp1("TitleStyle");
        }
        private void _SetTitleTemplate(IUDVTextItem value)
        {
            IvProp0("TitleTemplate");
            titletemplate = value;
            IvProp1("TitleTemplate");
        }
        private void _SetTitleLayout(IUDVText value)
        {
            IvProp0("TitleLayout");
            titlelayout = value;
            IvProp1("TitleLayout");
        }
        private void _SetUnactiveBackground(Brush value)
        {
            IvProp0("UnactiveBackground");
            unactivebackground = value;
            IvProp1("UnactiveBackground");
        }
        private void _SetMouseOverBackground(Brush value)
        {
            IvProp0("MouseOverBackground");
            mouseoverbackground = value;
            IvProp1("MouseOverBackground");
        }
        private void _SetSelectedBackground(Brush value)
        {
            IvProp0("SelectedBackground");
            selectedbackground = value;
            IvProp1("SelectedBackground");
        }
        private void _SetSelectedForeground(Brush value)
        {
            IvProp0("SelectedForeground");
            selectedforeground = value;
            IvProp1("SelectedForeground");
        }
        private void _SetSelectedFontBrush(Brush value)
        {
            IvProp0("SelectedFontBrush");
            selectedfontbrush = value;
            IvProp1("SelectedFontBrush");
        }
        /// <summary>
        /// Returns string.Empty for an object without an entry, not null. A title explicitly stored
        /// as null comes back as null. A null obj makes the dictionary lookup throw.
        /// </summary>
        public string GetTitle(IUDVObject obj)
        {
            string result = string.Empty;
            if (titles.TryGetValue(obj, out result))
            {
                return result;
            }
            return string.Empty;
        }
        /// <summary>
        /// Inserts or overwrites the entry in the shared map, then always raises the Title
        /// notification, even when the title did not change.
        /// </summary>
        public void SetTitle(IUDVObject obj, string title)
        {
            if (titles.ContainsKey(obj))
            {
                titles[obj] = title;
            }
            else
            {
                titles.Add(obj, title);
            }
            GlobalInvokeTitleChanged(obj);
        }
        /// <summary>
        /// base.Add runs first. The Parent check skips objects that did not end up attached to this
        /// panel. Attached children are stretched both ways with SizeToContent on, so a page fills
        /// its tab area.
        /// </summary>
        public override void Add(IUDVObject _obj)
        {
            base.Add(_obj);
            if (_obj == null)
            {
                return;
            }
            if (_obj.Parent != this)
            {
                return;
            }
            _obj.VerticalAlignment = VerticalAlignment.Stretch;
            _obj.HorizontalAlignment = HorizontalAlignment.Stretch;
            _obj.SizeToContent = true;
        }
        /// <summary>
        /// Same follow-up as Add, applied after base.Insert places the object at _id.
        /// </summary>
        public override void Insert(int _id, IUDVObject _obj)
        {
            base.Insert(_id, _obj);
            if (_obj == null)
            {
                return;
            }
            if (_obj.Parent != this)
            {
                return;
            }
            _obj.VerticalAlignment = VerticalAlignment.Stretch;
            _obj.HorizontalAlignment = HorizontalAlignment.Stretch;
            _obj.SizeToContent = true;
        }
        #region IUDVObject 成员
        public override IUDVObject Create()
        {
            return new UDVPagesPanel();
        }
        /// <summary>
        /// Copies styling from another UDVPagesPanel through the public setters, so each copy
        /// raises its notifications. The template, layout and brushes are cloned, so the two panels
        /// do not share these instances. A null source value stays null. Child titles are not
        /// copied here; Load(IUDVObject) does that.
        /// </summary>
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            if (!(_that is UDVPagesPanel))
            {
                return;
            }
            UDVPagesPanel that = (UDVPagesPanel)_that;
            TitlePlacement = that.TitlePlacement;
            TitleStyle = that.TitleStyle;
            TitleTemplate = that.TitleTemplate?.Clone();
            TitleLayout = (that.TitleLayout as IUDVObject)?.Clone() as IUDVText;
            UnactiveBackground = that.UnactiveBackground?.Clone();
            MouseOverBackground = that.MouseOverBackground?.Clone();
            SelectedBackground = that.SelectedBackground?.Clone();
            SelectedForeground = that.SelectedForeground?.Clone();
            SelectedFontBrush = that.SelectedFontBrush?.Clone();
        }
        /// <summary>
        /// Pairs children by index and copies each source child's title onto the child at the same
        /// index. For example, with Count 3, the titles of that.children[0..2] go to
        /// this.children[0..2]. The source must have at least Count children or the indexing
        /// throws.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVPagesPanel))
            {
                return;
            }
            UDVPagesPanel that = (UDVPagesPanel)_that;
            for(int i = 0;i < Count;i++)
            {
                UDVObject oo = that.children[i];
                UDVObject uo = this.children[i];
                SetTitle(uo, that.GetTitle(oo));
            }
        }
        /// <summary>
        /// Tallies this panel's values so Save can omit values equal to the most frequent one.
        /// Brushes are wrapped in UDVEquatableBrush so the tally and Save's comparison both use its
        /// Equals.
        /// </summary>
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp("UDVPagesPanel.UnactiveBackground",
                new UDVEquatableBrush(UnactiveBackground));
            fs.PropCountUp("UDVPagesPanel.MouseOverBackground",
                new UDVEquatableBrush(MouseOverBackground));
            fs.PropCountUp("UDVPagesPanel.SelectedBackground",
                new UDVEquatableBrush(SelectedBackground));
            fs.PropCountUp("UDVPagesPanel.SelectedForeground",
                new UDVEquatableBrush(SelectedForeground));
            fs.PropCountUp("UDVPagesPanel.SelectedFontBrush",
                new UDVEquatableBrush(SelectedFontBrush));
            fs.PropCountUp("UDVPagesPanel.TitlePlacement", TitlePlacement);
            fs.PropCountUp("UDVPagesPanel.TitleStyle", TitleStyle);
            // The cast requires the template to be a concrete UDVTextItem; the same cast appears
            // in Save.
            if (TitleTemplate != null)
            {
                ((UDVTextItem)TitleTemplate).Counter(fs);
            }
            // Layout values are counted under the unprefixed keys "Margin", "VerticalAlignment"
            // and "HorizontalAlignment". Save compares against these exact keys, so the two
            // methods must change together.
            if (TitleLayout != null)
            {
                fs.PropCountUp("Margin", TitleLayout.Margin);
                fs.PropCountUp("VerticalAlignment", TitleLayout.VerticalAlignment);
                fs.PropCountUp("HorizontalAlignment", TitleLayout.HorizontalAlignment);
            }
        }
        /// <summary>
        /// Writes an attribute only when the value differs from the file's most frequent one. For
        /// example, if most panels use LightGray for UnactiveBackground, a LightGray panel writes
        /// nothing for it, and one using White writes UnactiveBackground. Load restores omitted
        /// values from the same tallies.
        /// </summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            QConverter_Thickness cvt_thk = new QConverter_Thickness();
            QConverter_Brush cvt_brs = new QConverter_Brush();
            base.Save(fs, xe);
            if (TitleTemplate != null)
            {
                ((UDVTextItem)TitleTemplate).Save(fs, xe.AddC("TitleTemplate"));
            }
            // The TitleLayout element is always added when TitleLayout is non-null, even if none
            // of its three values differ and it ends up without attributes.
            if (TitleLayout != null)
            {
                XElement ts = xe.AddC("TitleLayout");
                if (TitleLayout.Margin != fs.PropMostlyOften<Thickness>("Margin"))
                {
                    ts.SetV("Margin", cvt_thk.ToTarget(TitleLayout.Margin));
                }
                if (TitleLayout.VerticalAlignment
                    != fs.PropMostlyOften<VerticalAlignment>("VerticalAlignment"))
                {
                    ts.SetV("VerticalAlignment",
                        TitleLayout.VerticalAlignment.ToString());
                }
                if (TitleLayout.HorizontalAlignment
                    != fs.PropMostlyOften<HorizontalAlignment>("HorizontalAlignment"))
                {
                    ts.SetV("HorizontalAlignment",
                        TitleLayout.HorizontalAlignment.ToString());
                }
            }
            if (!new UDVEquatableBrush(UnactiveBackground)
                .Equals(fs.PropMostlyOften<UDVEquatableBrush>
                    ("UDVPagesPanel.UnactiveBackground")))
            {
                xe.SetV("UnactiveBackground", cvt_brs.ToTarget(UnactiveBackground));
            }
            if (!new UDVEquatableBrush(MouseOverBackground)
                .Equals(fs.PropMostlyOften<UDVEquatableBrush>
                    ("UDVPagesPanel.MouseOverBackground")))
            {
                xe.SetV("MouseOverBackground", cvt_brs.ToTarget(MouseOverBackground));
            }
            if (!new UDVEquatableBrush(SelectedBackground)
                .Equals(fs.PropMostlyOften<UDVEquatableBrush>
                    ("UDVPagesPanel.SelectedBackground")))
            {
                xe.SetV("SelectedBackground", cvt_brs.ToTarget(SelectedBackground));
            }
            if (!new UDVEquatableBrush(SelectedForeground)
                .Equals(fs.PropMostlyOften<UDVEquatableBrush>
                    ("UDVPagesPanel.SelectedForeground")))
            {
                xe.SetV("SelectedForeground", cvt_brs.ToTarget(SelectedForeground));
            }
            if (!new UDVEquatableBrush(SelectedFontBrush)
                .Equals(fs.PropMostlyOften<UDVEquatableBrush>
                    ("UDVPagesPanel.SelectedFontBrush")))
            {
                xe.SetV("SelectedFontBrush", cvt_brs.ToTarget(SelectedFontBrush));
            }
            if (TitlePlacement != fs.PropMostlyOften<UDVPagesTitlePlacement>
                ("UDVPagesPanel.TitlePlacement"))
            {
                xe.SetV("TitlePlacement", TitlePlacement.ToString());
            }
            if (TitleStyle != fs.PropMostlyOften<UDVPagesTitleStyle>
                ("UDVPagesPanel.TitleStyle"))
            {
                xe.SetV("TitleStyle", TitleStyle.ToString());
            }
        }
        /// <summary>
        /// Mirrors Save. First every property is set to the most frequent value in the file,
        /// covering attributes Save omitted. Then attributes present on xe override those defaults.
        /// </summary>
        public override void Load(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush cvt_brs = new QConverter_Brush();
            base.Load(fs, xe);
            UnactiveBackground =
                fs.PropMostlyOften<UDVEquatableBrush>("UDVPagesPanel.UnactiveBackground")
                .Brush;
            MouseOverBackground =
                fs.PropMostlyOften<UDVEquatableBrush>("UDVPagesPanel.MouseOverBackground")
                .Brush;
            SelectedBackground =
                fs.PropMostlyOften<UDVEquatableBrush>("UDVPagesPanel.SelectedBackground")
                .Brush;
            SelectedForeground =
                fs.PropMostlyOften<UDVEquatableBrush>("UDVPagesPanel.SelectedForeground")
                .Brush;
            SelectedFontBrush =
                fs.PropMostlyOften<UDVEquatableBrush>("UDVPagesPanel.SelectedFontBrush")
                .Brush;
            TitlePlacement =
                fs.PropMostlyOften<UDVPagesTitlePlacement>("UDVPagesPanel.TitlePlacement");
            TitleStyle =
                fs.PropMostlyOften<UDVPagesTitleStyle>("UDVPagesPanel.TitleStyle");
            // Attribute names not listed in the switch are ignored here.
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "UnactiveBackground":
                        UnactiveBackground = cvt_brs.ToSource(xa.Value);
                        break;
                    case "MouseOverBackground":
                        MouseOverBackground = cvt_brs.ToSource(xa.Value);
                        break;
                    case "SelectedBackground":
                        SelectedBackground = cvt_brs.ToSource(xa.Value);
                        break;
                    case "SelectedForeground":
                        SelectedForeground = cvt_brs.ToSource(xa.Value);
                        break;
                    case "SelectedFontBrush":
                        SelectedFontBrush = cvt_brs.ToSource(xa.Value);
                        break;
                    // Parsing straight into the fields bypasses the setters, so no IvProp0/IvProp1
                    // runs for these two. An unparseable value leaves the field at the enum's zero
                    // value, because TryParse assigns default on failure, rather than at the
                    // tallied default.
                    case "TitlePlacement":
                        Enum.TryParse(xa.Value, out titleplacement);
                        break;
                    case "TitleStyle":
                        Enum.TryParse(xa.Value, out titlestyle);
                        break;
                }
            }
            // Each child element builds a fresh object and assigns it through the setter. If an
            // element is absent, the panel keeps its current TitleTemplate or TitleLayout.
            foreach (XElement xee in xe.Elements())
            {
                switch (xee.Name.LocalName)
                {
                    case "TitleTemplate":
                        UDVTextItem item = new UDVTextItem();
                        item.Load(fs, xee);
                        TitleTemplate = item;
                        break;
                    case "TitleLayout":
                        UDVText nb = new UDVText();
                        nb.Load(fs, xee);
                        TitleLayout = nb;
                        break;
                }
            }
        }
        /// <summary>
        /// The title is stored as the UDVPagesPanel.Title attribute on the child's element, only
        /// when it is non-empty. LoadAttached reads the same name.
        /// </summary>
        protected override void SaveAttached(UDVObject child, XElement xe)
        {
            base.SaveAttached(child, xe);
            string title = GetTitle(child);
            if (!string.IsNullOrEmpty(title))
            {
                xe.SetV("UDVPagesPanel.Title", title);
            }
        }
        /// <summary>
        /// Runs for every loaded child, so each one gets an entry in the shared title map and a
        /// Title notification whether or not the attribute was written.
        /// </summary>
        protected override void LoadAttached(UDVObject child, XElement xe)
        {
            base.LoadAttached(child, xe);
            string title = xe.GetV("UDVPagesPanel.Title");
            SetTitle(child, title);
        }
        #endregion

        /// <summary>
        /// Both OldTitle and NewTitle start as the current title, so applying either side without
        /// editing NewTitle leaves the title as it was.
        /// </summary>
        public override UDVPanelReplace CreateReplace(UDVObject child)
        {
            UDVPagesPanelReplace result = new UDVPagesPanelReplace(child);
            result.OldTitle = result.NewTitle = GetTitle(child);
            return result;
        }
    }

    /// <summary> UDV页面编排器 替换项 </summary>
    public class UDVPagesPanelReplace : UDVPanelReplace, IUDVPagesPanelReplace
    {
        /// <summary>
        /// The title to restore on ApplyOld and the title to set on ApplyNew.
        /// </summary>
        private string oldtitle;
        private string newtitle;

        public UDVPagesPanelReplace(UDVObject _child) : base(_child) { }
        public string OldTitle
        {
            get { return oldtitle; }
            set { oldtitle = value; IvProp("OldTitle"); }
        }
        public string NewTitle
        {
            get { return newtitle; }
            set { newtitle = value; IvProp("NewTitle"); }
        }
        /// <summary>
        /// Runs the base replacement first. The title is set only when the parent is a
        /// UDVPagesPanel; other parents get the base behaviour alone.
        /// </summary>
        public override void ApplyOld(IUDVObject parent)
        {
            base.ApplyOld(parent);
            if (!(parent is UDVPagesPanel))
            {
                return;
            }
            ((UDVPagesPanel)parent).SetTitle(Child, oldtitle);
        }
        /// <summary>
        /// Same as ApplyOld, but writes newtitle into the shared title map through the parent's
        /// SetTitle.
        /// </summary>
        public override void ApplyNew(IUDVObject parent)
        {
            base.ApplyNew(parent);
            if (!(parent is UDVPagesPanel))
            {
                return;
            }
            ((UDVPagesPanel)parent).SetTitle(Child, newtitle);
        }
    }
}
