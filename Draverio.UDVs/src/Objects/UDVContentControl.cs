/*
 * Holds one child UDV object plus border thickness, corner radius, scroll and combined settings,
 * and moves them to and from XML. Each setter wraps its change in IvProp0 and IvProp1 calls with
 * the property name. Saving runs in two passes over one UDVFileStored: Counter tallies every value
 * with PropCountUp, then Save writes an attribute only when the value differs from what
 * PropMostlyOften returns for that name. Load starts each property from that same value and then
 * overrides it from the attributes present. The child is saved as a nested element and read back
 * through LoadXml.
 */
using Draverio.Common.IO;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// The usage example has the attribute form that Load reads back: property names as attributes,
    /// parsed with int.Parse and bool.Parse.
    /// </summary>
    [UsingDefExample(Example = "<" + nameof(UDVContentControl) + " BorderThickness=\"2\" CanScroll=\"true\"/>")]
    public class UDVContentControl : UDVObject, IUDVContentControl
    {
        protected bool combined;
        private UDVObject content;
        private int borderthickness = 0;
        private int cornerradius = 2;
        private bool canscroll;
        public bool Combined { get => combined; set => _SetCombined(value); }
        [UDVLink(false)]
        public UDVObject Content { get => content; set => _SetContent(value); }
        public int BorderThickness { get => borderthickness; set => _SetBorderThickness(value); }
        public int CornerRadius { get => cornerradius; set => _SetCornerRadius(value); }
        public bool CanScroll { get => canscroll; set => _SetCanScroll(value); }
        /// <summary>
        /// Assigning through the interface with an object that is not a UDVObject stores null,
        /// because the as cast yields null.
        /// </summary>
        IUDVObject IUDVContentControl.Content {
            get => Content;
            set => Content = value as UDVObject;
        }

        protected virtual void _SetCombined(bool value)
        {
            IvProp0(nameof(Combined));

            combined = value;

            IvProp1(nameof(Combined));
        }
        protected virtual void _SetContent(UDVObject value)
        {
            // Assigning the current child again returns at once, with no notifications and no
            // reparenting.
            if (content == value) return;

            IvProp0(nameof(Content));

            if (value != null)
            {
                // The incoming object is asked to leave its current parent before it is attached
                // here.
                value.ParentRemoveThis();
            }
            if (content != null)
            {
                // The replaced child keeps nothing pointing back at this control.
                content.Parent = null;
            }
            content = value;
            if (content != null)
            {
                content.Parent = this;
            }

            IvProp1(nameof(Content));
        }
        protected void _SetBorderThickness(int value)
        {
            IvProp0(nameof(BorderThickness));

            borderthickness = value;

            IvProp1(nameof(BorderThickness));
        }
        protected void _SetCornerRadius(int value)
        {
            IvProp0(nameof(CornerRadius));

            cornerradius = value;

            IvProp1(nameof(CornerRadius));
        }
        protected void _SetCanScroll(bool value)
        {
            IvProp0(nameof(CanScroll));

            canscroll = value;

            IvProp1(nameof(CanScroll));
        }

        public override IUDVObject Create()
        {
            return new UDVContentControl();
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            // A source of another type contributes only what base.Load copies.
            if (!(_that is UDVContentControl UDVContentControl)) return;

            // A Clone of the source's child is assigned rather than the child itself, which the
            // setter would otherwise pull away from the source through ParentRemoveThis; a source
            // without a child clears Content here.
            Content = UDVContentControl.Content?.Clone() as UDVObject;
        }
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);

            if (!(_that is UDVContentControl UDVContentControl)) return;

            BorderThickness = UDVContentControl.BorderThickness;
            CornerRadius = UDVContentControl.CornerRadius;
            CanScroll = UDVContentControl.CanScroll;
            Combined = UDVContentControl.Combined;

            // Common settings reach into the child only when both controls have one; no child is
            // created or removed.
            if (content != null && UDVContentControl.content != null)
            {
                content.LoadCommon(UDVContentControl.content);
            }
        }

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);

            fs.PropCountUp(nameof(BorderThickness), BorderThickness);
            fs.PropCountUp(nameof(CornerRadius), CornerRadius);
            fs.PropCountUp(nameof(CanScroll), CanScroll);
            fs.PropCountUp(nameof(Combined), Combined);

            // The child tallies its own properties into the same store, so shared values are
            // counted across the whole tree.
            Content?.Counter(fs);
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);

            // Example: if most tallied controls have BorderThickness 0, a control with 0 writes
            // nothing and one with 2 writes BorderThickness="2".
            if (BorderThickness != fs.PropMostlyOften<int>(nameof(BorderThickness))) xe.SetI(nameof(BorderThickness), BorderThickness);
            if (CornerRadius != fs.PropMostlyOften<int>(nameof(CornerRadius))) xe.SetI(nameof(CornerRadius), CornerRadius);
            if (CanScroll != fs.PropMostlyOften<bool>(nameof(CanScroll))) xe.SetB(nameof(CanScroll), CanScroll);
            if (Combined != fs.PropMostlyOften<bool>(nameof(Combined))) xe.SetB(nameof(Combined), Combined);

            if (Content != null)
            {
                var xn = xe.AddC(Content.XName);
                Content.Save(fs, xn);
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            // These defaults must be set before the attribute loop, because an attribute left out
            // on save means the value equalled PropMostlyOften.
            BorderThickness = fs.PropMostlyOften<int>(nameof(BorderThickness));
            CornerRadius = fs.PropMostlyOften<int>(nameof(CornerRadius));
            CanScroll = fs.PropMostlyOften<bool>(nameof(CanScroll));
            Combined = fs.PropMostlyOften<bool>(nameof(Combined));

            foreach (var i in xe.Attributes())
            {
                switch (i.Name.LocalName)
                {
                    case nameof(BorderThickness):
                        // An unparsable value such as "abc" is swallowed, leaving the default set
                        // above.
                        try
                        {
                            BorderThickness = int.Parse(i.Value);
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case nameof(CornerRadius):
                        try
                        {
                            CornerRadius = int.Parse(i.Value);
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case nameof(CanScroll):
                        try
                        {
                            CanScroll = bool.Parse(i.Value);
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case nameof(Combined):
                        try
                        {
                            Combined = bool.Parse(i.Value);
                        }
                        catch (Exception)
                        {
                        }
                        break;
                }
            }
            // Only the first element that LoadXml turns into an object becomes Content; elements
            // yielding null are skipped and any after the match are ignored.
            foreach (var i in xe.Elements())
            {
                var c = LoadXml(fs, i);
                if (c != null)
                {
                    Content = c;
                    break;
                }
            }
        }
    }
}
