/*
 * Provides two WPF dialog panels for creating and editing a ladder net label, plus two controls
 * that present a single ladder unit. Both dialogs expose Label, Address and Comment as dependency
 * properties for binding. RecordCurrent snapshots those three values into the Old* properties, and
 * the Yes and No buttons are forwarded as public events. The create dialog also holds a list of
 * tables and selects the list's first item whenever a new list is assigned. LadUnitIOWidget shows
 * up to two value boxes for the unit in Core and reports which value is selected. LadUnitIOImage
 * draws the unit's symbol and a short text label. Both controls subscribe to the current unit's
 * PropertyChanged and refresh only when "Type" changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Dialogs.Projects.Ladders {
    public partial class LadNetLabelCreateDialog : UserControl, Common.Dialogs.IDialog {
        /// <summary>
        /// Registered in the static constructor below, so each property exists before any instance
        /// is built and bindings can resolve it.
        /// </summary>
        public static readonly DependencyProperty LabelProperty;
        public static readonly DependencyProperty AddressProperty;
        public static readonly DependencyProperty CommentProperty;
        public static readonly DependencyProperty TableListProperty;
        public static readonly DependencyProperty SelectedTableProperty;

        static LadNetLabelCreateDialog() {
            LabelProperty = DependencyProperty.Register("Label", typeof(string),
                typeof(LadNetLabelCreateDialog), new PropertyMetadata(string.Empty,
                OnPropertyChanged_Label));
            AddressProperty = DependencyProperty.Register("Address", typeof(string),
                typeof(LadNetLabelCreateDialog), new PropertyMetadata(string.Empty,
                OnPropertyChanged_Address));
            CommentProperty = DependencyProperty.Register("Comment", typeof(string),
                typeof(LadNetLabelCreateDialog), new PropertyMetadata(string.Empty,
                OnPropertyChanged_Comment));
            // This default list is created once in the static constructor. Every dialog that never
            // assigns TableList therefore reads that same instance.
            TableListProperty = DependencyProperty.Register("TableList", typeof(IList<Common.Mains.ValLists.ValElems.IValElemTabItem>),
                typeof(LadNetLabelCreateDialog), new PropertyMetadata(new List<Common.Mains.ValLists.ValElems.IValElemTabItem>(),
                OnPropertyChanged_TableList));
            SelectedTableProperty = DependencyProperty.Register("SelectedTable", typeof(Common.Mains.ValLists.ValElems.IValElemTabItem),
                typeof(LadNetLabelCreateDialog), new PropertyMetadata(null,
                OnPropertyChanged_SelectedTable));
        }

        public LadNetLabelCreateDialog() {
            InitializeComponent();
        }

        public string Label {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        /// <summary>
        /// Shared pattern for every property in this document: WPF calls the static callback with
        /// the owning object, and the type check routes the change to that instance's hook.
        /// </summary>
        private new static void OnPropertyChanged_Label(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelCreateDialog)
                ((LadNetLabelCreateDialog)d).OnLabelChanged(e);
        }
        /// <summary>
        /// Empty virtual hook: nothing in this class reacts to Label, Address or Comment changes
        /// unless a derived class overrides these.
        /// </summary>
        protected virtual void OnLabelChanged(DependencyPropertyChangedEventArgs e) {
        }
        public string Address {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }
        private new static void OnPropertyChanged_Address(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelCreateDialog)
                ((LadNetLabelCreateDialog)d).OnAddressChanged(e);
        }
        protected virtual void OnAddressChanged(DependencyPropertyChangedEventArgs e) {
        }
        public string Comment {
            get { return (string)GetValue(CommentProperty); }
            set { SetValue(CommentProperty, value); }
        }
        private new static void OnPropertyChanged_Comment(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelCreateDialog)
                ((LadNetLabelCreateDialog)d).OnCommentChanged(e);
        }
        protected virtual void OnCommentChanged(DependencyPropertyChangedEventArgs e) {
        }
        public IList<Common.Mains.ValLists.ValElems.IValElemTabItem> TableList {
            get { return (IList<Common.Mains.ValLists.ValElems.IValElemTabItem>)GetValue(TableListProperty); }
            set { SetValue(TableListProperty, value); }
        }
        private new static void OnPropertyChanged_TableList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelCreateDialog)
                ((LadNetLabelCreateDialog)d).OnTableListChanged(e);
        }
        /// <summary>
        /// WPF runs this only when TableList is replaced by a different value, not for the
        /// registered default and not when items are added to the same list. So SelectedTable stays
        /// null until a list is assigned. An empty list also makes SelectedTable null.
        /// </summary>
        protected virtual void OnTableListChanged(DependencyPropertyChangedEventArgs e) {
            SelectedTable = TableList.FirstOrDefault();
        }
        public Common.Mains.ValLists.ValElems.IValElemTabItem SelectedTable {
            get { return (Common.Mains.ValLists.ValElems.IValElemTabItem)GetValue(SelectedTableProperty); }
            set { SetValue(SelectedTableProperty, value); }
        }
        private new static void OnPropertyChanged_SelectedTable(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelCreateDialog)
                ((LadNetLabelCreateDialog)d).OnSelectedTableChanged(e);
        }
        protected virtual void OnSelectedTableChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Only the key string differs from the edit dialog's Title.
        /// </summary>
        public object Title => Common.App.LS["Dialog.LadNetLabel.Create"];
        /// <summary>
        /// The three old* fields stay null until RecordCurrent runs. A caller comparing old and new
        /// values must call it first, typically before the user edits the fields.
        /// </summary>
        private string oldlabel;
        public string OldLabel => oldlabel;
        private string oldaddress;
        public string OldAddress => oldaddress;
        private string oldcomment;
        public string OldComment => oldcomment;
        /// <summary>
        /// Copies the current string values, so later edits to Label, Address or Comment leave
        /// OldLabel, OldAddress and OldComment unchanged until the next call.
        /// </summary>
        public void RecordCurrent() {
            oldlabel = Label;
            oldaddress = Address;
            oldcomment = Comment;
        }

        /// <summary>
        /// Button clicks are re-raised with the dialog as sender and the original RoutedEventArgs.
        /// Nothing is raised when no handler is attached.
        /// </summary>
        public event RoutedEventHandler Yes;
        private void BN_Yes_Click(object sender, RoutedEventArgs e) => Yes?.Invoke(this, e);
        public event RoutedEventHandler No;
        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);

    }
    public partial class LadNetLabelEditDialog : UserControl, Common.Dialogs.IDialog {
        public static readonly DependencyProperty LabelProperty;
        public static readonly DependencyProperty AddressProperty;
        public static readonly DependencyProperty CommentProperty;

        /// <summary>
        /// Same three string properties as the create dialog, with the same empty-string defaults,
        /// but without the table list or selection.
        /// </summary>
        static LadNetLabelEditDialog() {
            LabelProperty = DependencyProperty.Register("Label", typeof(string),
                typeof(LadNetLabelEditDialog), new PropertyMetadata(string.Empty,
                OnPropertyChanged_Label));
            AddressProperty = DependencyProperty.Register("Address", typeof(string),
                typeof(LadNetLabelEditDialog), new PropertyMetadata(string.Empty,
                OnPropertyChanged_Address));
            CommentProperty = DependencyProperty.Register("Comment", typeof(string),
                typeof(LadNetLabelEditDialog), new PropertyMetadata(string.Empty,
                OnPropertyChanged_Comment));
        }

        public LadNetLabelEditDialog() {
            InitializeComponent();
        }

        public string Label {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        private new static void OnPropertyChanged_Label(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelEditDialog)
                ((LadNetLabelEditDialog)d).OnLabelChanged(e);
        }
        protected virtual void OnLabelChanged(DependencyPropertyChangedEventArgs e) {
        }
        public string Address {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }
        private new static void OnPropertyChanged_Address(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelEditDialog)
                ((LadNetLabelEditDialog)d).OnAddressChanged(e);
        }
        protected virtual void OnAddressChanged(DependencyPropertyChangedEventArgs e) {
        }
        public string Comment {
            get { return (string)GetValue(CommentProperty); }
            set { SetValue(CommentProperty, value); }
        }
        private new static void OnPropertyChanged_Comment(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelEditDialog)
                ((LadNetLabelEditDialog)d).OnCommentChanged(e);
        }
        protected virtual void OnCommentChanged(DependencyPropertyChangedEventArgs e) {
        }

        public object Title => Common.App.LS["Dialog.LadNetLabel.Edit"];
        private string oldlabel;
        public string OldLabel => oldlabel;
        private string oldaddress;
        public string OldAddress => oldaddress;
        private string oldcomment;
        public string OldComment => oldcomment;
        /// <summary>
        /// Same snapshot as the create dialog: the Old* values reflect the fields at the moment of
        /// the last call, or null if it was never called.
        /// </summary>
        public void RecordCurrent() {
            oldlabel = Label;
            oldaddress = Address;
            oldcomment = Comment;
        }

        public event RoutedEventHandler Yes;
        private void BN_Yes_Click(object sender, RoutedEventArgs e) => Yes?.Invoke(this, e);
        public event RoutedEventHandler No;
        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);

    }
    public partial class LadUnitIOWidget : UserControl {
        /// <summary>
        /// The unit whose values this widget shows; changing it rewires the PropertyChanged
        /// subscription and rebuilds the boxes.
        /// </summary>
        public static readonly DependencyProperty CoreProperty;

        static LadUnitIOWidget() {
            CoreProperty = DependencyProperty.Register("Core", typeof(Common.Programs.Ladders.ILadUnit),
                typeof(LadUnitIOWidget), new PropertyMetadata(null, OnPropertyChanged_Core));
        }

        public LadUnitIOWidget() {
            InitializeComponent();
        }
        
        public Common.Programs.Ladders.ILadUnit Core {
            get { return (Common.Programs.Ladders.ILadUnit)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private new static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadUnitIOWidget)
                ((LadUnitIOWidget)d).OnCoreChanged(e);
        }
        /// <summary>
        /// The old unit is unsubscribed before the new one is subscribed, so the widget only ever
        /// listens to its current unit. Reset then runs for every Core change, including a change
        /// to null, which collapses both boxes.
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            if (e.OldValue is Common.Programs.Ladders.ILadUnit)
                ((Common.Programs.Ladders.ILadUnit)e.OldValue).PropertyChanged -= OnUnitPropertyChanged;
            if (e.NewValue is Common.Programs.Ladders.ILadUnit)
                ((Common.Programs.Ladders.ILadUnit)e.NewValue).PropertyChanged += OnUnitPropertyChanged;
            Reset();
        }
        /// <summary>
        /// Picks at most two values from Core and shows each one in its own box. A missing value
        /// collapses its box and clears its LadVal.
        /// </summary>
        protected void Reset() {
            Common.Programs.Ladders.ILadVal ladV0 = null;
            Common.Programs.Ladders.ILadVal ladV1 = null;
            if (Core != null) {
                // Any null along Type, Shape or E matches no case, as does any shape other than
                // IO, Coil or Action. In all of these cases both values stay null.
                switch (Core.Type?.Shape?.E) {
                    case Common.Programs.Ladders.Enum_ILadUnitShape.IO:
                    case Common.Programs.Ladders.Enum_ILadUnitShape.Coil:
                    case Common.Programs.Ladders.Enum_ILadUnitShape.Action:
                        // Count is checked before indexing. For example, a Coil with Count 1 fills
                        // only ladV0, so UI_Value1 is collapsed. With Count 0, both boxes are
                        // collapsed.
                        if (Core.Count >= 1) ladV0 = Core[0];
                        if (Core.Count >= 2) ladV1 = Core[1];
                        break;
                    default:
                        break;
                }
            }
            if (ladV0 != null) {
                UI_Value0.LadVal = ladV0;
                UI_Value0.Visibility = Visibility.Visible;
            } else {
                UI_Value0.LadVal = null;
                UI_Value0.Visibility = Visibility.Collapsed;
            }
            if (ladV1 != null) {
                UI_Value1.LadVal = ladV1;
                UI_Value1.Visibility = Visibility.Visible;
            } else {
                UI_Value1.LadVal = null;
                UI_Value1.Visibility = Visibility.Collapsed;
            }
            // Reports the first value as the initial selection after every reset. When there is no
            // first value, no event is raised, even if a previous selection was reported.
            if (ladV0 != null)
                LadValSelected?.Invoke(this, new LadValSelectedEventArgs(ladV0));
        }


        /// <summary>
        /// Raised by Reset and whenever one of the two value boxes gains keyboard focus.
        /// </summary>
        public event LadValSelectedEventHandler LadValSelected;

        /// <summary>
        /// Ignores senders that are not MLadValBox and boxes whose LadVal is null, so a cleared box
        /// never reports a selection.
        /// </summary>
        private void UI_Value0_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (!(sender is Common.UI.MLadValBox)) return;
            var ladV = (Common.UI.MLadValBox)sender;
            if (ladV.LadVal == null) return;
            LadValSelected?.Invoke(this, new LadValSelectedEventArgs(ladV.LadVal));
        }
        /// <summary>
        /// Identical to the handler for UI_Value0; kept separate so each box can be wired to its
        /// own handler.
        /// </summary>
        private void UI_Value1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (!(sender is Common.UI.MLadValBox)) return;
            var ladV = (Common.UI.MLadValBox)sender;
            if (ladV.LadVal == null) return;
            LadValSelected?.Invoke(this, new LadValSelectedEventArgs(ladV.LadVal));
        }
        /// <summary>
        /// Only a "Type" change rebuilds the boxes, since the shape that decides which values are
        /// shown comes from Type. Any other property name is ignored.
        /// </summary>
        private void OnUnitPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == "Type") Reset();
        }
    }
    /// <summary>
    /// Draws a ladder unit with its own OnRender instead of a template, so it must be invalidated
    /// explicitly whenever the unit or its type changes.
    /// </summary>
    public class LadUnitIOImage : Control {
        public static readonly DependencyProperty CoreProperty;

        static LadUnitIOImage() {
            CoreProperty = DependencyProperty.Register("Core", typeof(Common.Programs.Ladders.ILadUnit),
                typeof(LadUnitIOImage), new PropertyMetadata(null, OnPropertyChanged_Core));
        }
        
        public Common.Programs.Ladders.ILadUnit Core {
            get { return (Common.Programs.Ladders.ILadUnit)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private new static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadUnitIOImage)
                ((LadUnitIOImage)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Uses the same unsubscribe-then-subscribe order as the widget, followed by
        /// InvalidateVisual so OnRender runs again with the new unit.
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            if (e.OldValue is Common.Programs.Ladders.ILadUnit)
                ((Common.Programs.Ladders.ILadUnit)e.OldValue).PropertyChanged -= OnUnitPropertyChanged;
            if (e.NewValue is Common.Programs.Ladders.ILadUnit)
                ((Common.Programs.Ladders.ILadUnit)e.NewValue).PropertyChanged += OnUnitPropertyChanged;
            InvalidateVisual();
        }
        /// <summary>
        /// With no unit, nothing is drawn beyond the base rendering. A unit whose type is null gets
        /// no shape and no text, because null matches no case in the switches.
        /// </summary>
        protected override void OnRender(DrawingContext ctx) {
            base.OnRender(ctx);
            var unit = Core;
            if (unit == null) return;
            var w = this.ActualWidth;
            var h = this.ActualHeight;
            // The symbol sits between 35% and 65% of the width. For w=100 and h=40, x0=35, x1=65
            // and y=20; the wires run from 0 to 35 and from 65 to 100 at height 20.
            var x0 = w * 0.35;
            var x1 = w * 0.65;
            var y = h / 2;
            // A new 2-pixel black pen is created on each render and used for every line and arc.
            var p2 = new Pen(Brushes.Black, 2);
            switch (unit.Type?.Shape?.E) {
                case Common.Programs.Ladders.Enum_ILadUnitShape.IO:
                    ctx.DrawLine(p2, new Point(0, y), new Point(x0, y));
                    ctx.DrawLine(p2, new Point(x1, y), new Point(w, y));
                    // IO draws two full-height vertical bars at x0 and x1 between the two wire
                    // stubs.
                    ctx.DrawLine(p2, new Point(x0, 0), new Point(x0, h));
                    ctx.DrawLine(p2, new Point(x1, 0), new Point(x1, h));
                    break;
                case Common.Programs.Ladders.Enum_ILadUnitShape.Coil:
                    // For w=100 and h=40, cr=10. The first ellipse is centred at (45,20) with
                    // radii 10 by 20, and the clip to x 35..45 keeps only its left half.
                    var cr = w * 0.1;
                    var cy = h / 2;
                    ctx.DrawLine(p2, new Point(0, y), new Point(x0, y));
                    ctx.DrawLine(p2, new Point(x1, y), new Point(w, y));
                    // Each PushClip is followed by its own Pop, so the second clip is not
                    // intersected with the first and both half-arcs can be drawn.
                    ctx.PushClip(new RectangleGeometry(new Rect(x0, 0, cr, cy * 2)));
                    ctx.DrawEllipse(null, p2, new Point(x0 + cr, cy), cr, cy);
                    ctx.Pop();
                    // The mirror arc is centred at (55,20) for the example width, and the clip to
                    // x 55..65 keeps its right half. Together the two arcs form a pair of brackets
                    // between x0 and x1.
                    ctx.PushClip(new RectangleGeometry(new Rect(x1 - cr, 0, cr, cy * 2)));
                    ctx.DrawEllipse(null, p2, new Point(x1 - cr, cy), cr, cy);
                    ctx.Pop();
                    break;
                case Common.Programs.Ladders.Enum_ILadUnitShape.Action:
                    // Action draws only one uninterrupted horizontal line across the full width.
                    ctx.DrawLine(p2, new Point(0, y), new Point(w, y));
                    break;
                default:
                    break;
            }
            string txt1 = null, txt2 = null;
            // The text size is the height minus 6; for h=40 it is 34. At a height of 6 or less the
            // method returns after drawing the shape, so no text appears.
            var sz = (int)(h - 6);
            if (sz <= 0) return;
            var font = new Typeface(new FontFamily("Consolas"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
            // Chooses the main label by unit type. Types not listed here leave txt1 null, so no
            // main text is drawn for them.
            switch (unit.Type?.E) {
                case Enum_ILadUnitType.条件合成器_直列:
                case Enum_ILadUnitType.条件合成器_並列:
                    txt1 = "|";
                    break;
                case Enum_ILadUnitType.立ち上がりでON:
                case Enum_ILadUnitType.立ち上がり並列でON:
                case Enum_ILadUnitType.IO読み込み制御コード:
                    txt1 = "↑";
                    break;
                case Enum_ILadUnitType.立ち下がりでON:
                case Enum_ILadUnitType.立ち下がり並列でON:
                case Enum_ILadUnitType.IO書き込み制御コード:
                    txt1 = "↓";
                    break;
                case Enum_ILadUnitType.ON線をセット:
                    txt1 = "S";
                    break;
                case Enum_ILadUnitType.OFF線をセット:
                    txt1 = "R";
                    break;
                case Enum_ILadUnitType.WORDで_等しいならON:
                    txt1 = "W==";
                    break;
                case Enum_ILadUnitType.WORDで_等しくないならON:
                    txt1 = "W<>";
                    break;
                case Enum_ILadUnitType.WORDで_符号付き数値で_上ならON:
                    txt1 = "W>";
                    break;
                case Enum_ILadUnitType.WORDで_符号付き数値で_下ならON:
                    txt1 = "W<";
                    break;
                case Enum_ILadUnitType.WORDで_符号付き数値で_上か等しいならON:
                    txt1 = "W>=";
                    break;
                case Enum_ILadUnitType.WORDで_符号付き数値で_下か等しいならON:
                    txt1 = "W<=";
                    break;
                case Enum_ILadUnitType.DWORDで_等しいならON:
                    txt1 = "D==";
                    break;
                case Enum_ILadUnitType.DWORDで_等しくないならON:
                    txt1 = "D<>";
                    break;
                case Enum_ILadUnitType.DWORDで_符号付き数値で_上ならON:
                    txt1 = "D>";
                    break;
                case Enum_ILadUnitType.DWORDで_符号付き数値で_下ならON:
                    txt1 = "D<";
                    break;
                case Enum_ILadUnitType.DWORDで_符号付き数値で_上か等しいならON:
                    txt1 = "D>=";
                    break;
                case Enum_ILadUnitType.DWORDで_符号付き数値で_下か等しいならON:
                    txt1 = "D<=";
                    break;
                case Enum_ILadUnitType.FLOATで_等しいならON:
                    txt1 = "F==";
                    break;
                case Enum_ILadUnitType.FLOATで_等しくないならON:
                    txt1 = "F<>";
                    break;
                case Enum_ILadUnitType.FLOATで_符号付き数値で_上ならON:
                    txt1 = "F>";
                    break;
                case Enum_ILadUnitType.FLOATで_符号付き数値で_下ならON:
                    txt1 = "F<";
                    break;
                case Enum_ILadUnitType.FLOATで_符号付き数値で_上か等しいならON:
                    txt1 = "F>=";
                    break;
                case Enum_ILadUnitType.FLOATで_符号付き数値で_下か等しいならON:
                    txt1 = "F<=";
                    break;
            }
            // A second switch adds "/" for a separate set of types. Some types appear in both
            // switches, for example the IO read and write codes, and then get both texts.
            switch (unit.Type?.E) {
                case Enum_ILadUnitType.無:
                case Enum_ILadUnitType.条件合成器_直列:
                case Enum_ILadUnitType.IO線抵抗_積空横:
                case Enum_ILadUnitType.IO読み込み制御コード:
                case Enum_ILadUnitType.IO書き込み制御コード:
                    txt2 = "/";
                    break;
            }
            // Both texts are centred in the same box from x0 to x1, 30 wide in the example, and
            // vertically centred. When both are set, the "/" is drawn over the main label.
            if (!string.IsNullOrEmpty(txt1)) {
                var ft1 = WPFExtends.GetFormattedText(txt1, font, sz, Brushes.Black);
                ft1.MaxTextWidth = x1 - x0;
                ft1.TextAlignment = TextAlignment.Center;
                ctx.DrawText(ft1, new Point(x0, (h - ft1.Height) / 2));
            }
            if (!string.IsNullOrEmpty(txt2)) {
                var ft1 = WPFExtends.GetFormattedText(txt2, font, sz, Brushes.Black);
                ft1.MaxTextWidth = x1 - x0;
                ft1.TextAlignment = TextAlignment.Center;
                ctx.DrawText(ft1, new Point(x0, (h - ft1.Height) / 2));
            }
        }
        /// <summary>
        /// Redraws only on a "Type" change, because the shape and both texts in OnRender depend
        /// only on the unit's type.
        /// </summary>
        private void OnUnitPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == "Type") InvalidateVisual();
        }
    }
}
