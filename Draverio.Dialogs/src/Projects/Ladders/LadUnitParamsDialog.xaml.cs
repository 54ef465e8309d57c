/*
 * Lets the user pick the type of a ladder unit assigned to Core and edit comments on the unit's
 * values. Assigning TypeSources sorts the available types into three outline lists by unit shape.
 * Reset then shows the shape view and outline list that match the unit's current type and selects
 * its outline and type. Choosing a CurrentType writes it to the unit, and the unit's Type change
 * handlers re-hook the value handlers and call Reset again. Comments live in a per-slot string
 * list that the text box reads and writes, and only ApplyCommentModified copies them into the
 * values' stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;

namespace Draverio.Dialogs.Projects.Ladders
{
    public partial class LadUnitParamsDialog : UserControl, IDialog
    {
        public LadUnitParamsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unit being edited. Assigning it moves the unit and value change handlers from the old
        /// unit to the new one and then calls Reset.
        /// </summary>
        public ILadUnit Core
        {
            get { return (ILadUnit)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ILadUnit), typeof(LadUnitParamsDialog), new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// Forwards to the instance handler; the type check keeps any other sender from being cast.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsDialog)
                ((LadUnitParamsDialog)d).OnCoreChanged(e);
        }

        /// <summary>
        /// Records which value is about to change its Text and what the text was, so
        /// OnValPropertyChanged can tell whether the text really changed.
        /// </summary>
        private void OnValPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (!(sender is ILadVal))
                return;
            ILadVal _val = (ILadVal)sender;

            if (e.PropertyName == "Text")
            {
                _changing_val = _val;
                _changing_val_text = _val.Text;
            }
        }

        private void OnValPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!(sender is ILadVal))
                return;
            ILadVal _val = (ILadVal)sender;

            if (e.PropertyName == "Text")
            {
                // Reloads when the text differs from the recorded text, or when the change comes
                // from another value than the recorded one. For example, setting Text to the same
                // string leaves the comments untouched.
                if ((_changing_val != _val || _changing_val_text != _val.Text))
                {
                    // LoadComment pulls the value's comment into every slot that shares its store
                    // parent, and the text box is then refreshed for the selected value.
                    LoadComment(_val);
                    LoadCommentOnUI();
                }
            }
        }

        /// <summary>
        /// Before the unit's Type changes, the handlers come off the current values.
        /// OnUnitPropertyChanged adds them to the values present after the change, so each value
        /// stays hooked only once.
        /// </summary>
        private void OnUnitPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (!(sender is ILadUnit))
                return;
            ILadUnit unit = (ILadUnit)sender;

            if (e.PropertyName == "Type")
            {
                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal val = unit[i];
                    if (val == null)
                        continue;

                    val.PropertyChanging -= OnValPropertyChanging;
                    val.PropertyChanged -= OnValPropertyChanged;
                }
            }
        }

        private void OnUnitPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!(sender is ILadUnit))
                return;
            ILadUnit unit = (ILadUnit)sender;

            if (e.PropertyName == "Type")
            {
                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal val = unit[i];
                    if (val == null)
                        continue;

                    // Hooks the values as they stand after the type change; Reset then refreshes
                    // the shape view, lists, selection and comments for the new type.
                    val.PropertyChanging += OnValPropertyChanging;
                    val.PropertyChanged += OnValPropertyChanged;
                }

                Reset();
            }
        }

        /// <summary>
        /// Unhooks the old unit and its values before hooking the new ones, so the old unit stops
        /// calling into this dialog. Reset runs even when the new value is null, which clears
        /// CurrentLadVal.
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ILadUnit)
            {
                ILadUnit unit = (ILadUnit)e.OldValue;
                unit.PropertyChanging -= OnUnitPropertyChanging;
                unit.PropertyChanged -= OnUnitPropertyChanged;

                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal val = unit[i];
                    if (val == null)
                        continue;

                    val.PropertyChanging -= OnValPropertyChanging;
                    val.PropertyChanged -= OnValPropertyChanged;
                }
            }

            if (e.NewValue is ILadUnit)
            {
                ILadUnit unit = (ILadUnit)e.NewValue;
                unit.PropertyChanging += OnUnitPropertyChanging;
                unit.PropertyChanged += OnUnitPropertyChanged;

                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal val = unit[i];
                    if (val == null)
                        continue;

                    val.PropertyChanging += OnValPropertyChanging;
                    val.PropertyChanged += OnValPropertyChanged;
                }
            }

            Reset();
        }
        public IEnumerable<ILadUnitType> TypeSources
        {
            get { return (IEnumerable<ILadUnitType>)GetValue(TypeSourcesProperty); }
            set { SetValue(TypeSourcesProperty, value); }
        }

        public static readonly DependencyProperty TypeSourcesProperty =
            DependencyProperty.Register("TypeSources", typeof(IEnumerable<ILadUnitType>), typeof(LadUnitParamsDialog), new PropertyMetadata(null, OnPropertyChanged_TypeSources));

        private static void OnPropertyChanged_TypeSources(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsDialog)
                ((LadUnitParamsDialog)d).OnTypeSourcesChanged(e);
        }

        /// <summary>
        /// Rebuilds the three shape groups. Input and Special shapes share one list, and types with
        /// no outline are skipped.
        /// </summary>
        protected void OnTypeSourcesChanged(DependencyPropertyChangedEventArgs e)
        {
            outlines_i.Clear();
            outlines_o.Clear();
            outlines_r.Clear();

            if (TypeSources != null)
            {
                foreach (var _type in TypeSources)
                {
                    var _outline = _type.Outline;
                    if (_outline == null)
                        continue;

                    List<OutlineItem> _outlines;
                    // Types with a missing or unlisted shape fall to the default case and are
                    // dropped.
                    switch (_type.Shape?.E)
                    {
                        case Enum_ILadUnitShape.Input:
                        case Enum_ILadUnitShape.Special:
                            _outlines = outlines_i;
                            break;
                        case Enum_ILadUnitShape.Output:
                            _outlines = outlines_o;
                            break;
                        case Enum_ILadUnitShape.OutputRect:
                            _outlines = outlines_r;
                            break;
                        default:
                            _outlines = null;
                            break;
                    }

                    if (_outlines != null)
                    {
                        // Each group is indexed by the integer value of the outline enum and
                        // padded with nulls until that index exists. For example, outlines with
                        // values 0 and 3 build [item0, null, null, item3].
                        int _id = (int)_outline.E;
                        while (_id >= _outlines.Count)
                            _outlines.Add(null);

                        OutlineItem _outline_item = _outlines[_id];
                        if (_outline_item == null)
                        {
                            _outline_item = new OutlineItem(_outline);
                            _outlines[_id] = _outline_item;
                        }

                        // Every type with the same shape group and outline lands in one
                        // OutlineItem's TypeList, in TypeSources order.
                        TypeItem _new_type_item = new TypeItem(_type);
                        _outline_item.TypeList.Add(_new_type_item);
                    }
                }
            }

            // Removes the null padding, so [item0, null, null, item3] becomes two items in enum
            // order. The fields get new list objects, and Reset assigns them to OutlineList.
            outlines_i = outlines_i.Where(_outline => _outline != null && _outline.TypeList.Count > 0).ToList();
            outlines_o = outlines_o.Where(_outline => _outline != null && _outline.TypeList.Count > 0).ToList();
            outlines_r = outlines_r.Where(_outline => _outline != null && _outline.TypeList.Count > 0).ToList();

            Reset();
        }

        public IList<OutlineItem> OutlineList
        {
            get { return (IList<OutlineItem>)GetValue(OutlineListProperty); }
            set { SetValue(OutlineListProperty, value); }
        }

        public static readonly DependencyProperty OutlineListProperty =
            DependencyProperty.Register("OutlineList", typeof(IList<OutlineItem>), typeof(LadUnitParamsDialog), new PropertyMetadata(null, OnPropertyChanged_OutlineList));

        private static void OnPropertyChanged_OutlineList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsDialog)
                ((LadUnitParamsDialog)d).OnOutlineListChanged(e);
        }

        protected void OnOutlineListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public OutlineItem CurrentOutline
        {
            get { return (OutlineItem)GetValue(CurrentOutlineProperty); }
            set { SetValue(CurrentOutlineProperty, value); }
        }

        public static readonly DependencyProperty CurrentOutlineProperty =
            DependencyProperty.Register("CurrentOutline", typeof(OutlineItem), typeof(LadUnitParamsDialog), new PropertyMetadata(null, OnPropertyChanged_CurrentOutline));

        private static void OnPropertyChanged_CurrentOutline(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsDialog)
                ((LadUnitParamsDialog)d).OnCurrentOutlineChanged(e);
        }

        protected void OnCurrentOutlineChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public TypeItem CurrentType
        {
            get { return (TypeItem)GetValue(CurrentTypeProperty); }
            set { SetValue(CurrentTypeProperty, value); }
        }

        public static readonly DependencyProperty CurrentTypeProperty =
            DependencyProperty.Register("CurrentType", typeof(TypeItem), typeof(LadUnitParamsDialog), new PropertyMetadata(null, OnPropertyChanged_CurrentType));

        private static void OnPropertyChanged_CurrentType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsDialog)
                ((LadUnitParamsDialog)d).OnCurrentTypeChanged(e);
        }

        /// <summary>
        /// Writes the chosen type into the unit. The E comparison stops the write when Reset itself
        /// selects the item matching the unit's current type.
        /// </summary>
        protected void OnCurrentTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            ILadUnit _unit = Core;
            if (_unit == null)
                return;

            ILadUnitType _type = CurrentType?.Type;
            if (_type == null)
                return;

            if (_unit.Type?.E == _type.E)
                return;
            // If the unit reports this change, OnUnitPropertyChanging and OnUnitPropertyChanged
            // re-hook the values and call Reset.
            _unit.Type = _type;
        }

        public ILadVal CurrentLadVal
        {
            get { return (ILadVal)GetValue(CurrentLadValProperty); }
            set { SetValue(CurrentLadValProperty, value); }
        }

        public static readonly DependencyProperty CurrentLadValProperty =
            DependencyProperty.Register("CurrentLadVal", typeof(ILadVal), typeof(LadUnitParamsDialog), new PropertyMetadata(null, OnPropertyChanged_CurrentLadVal));

        private static void OnPropertyChanged_CurrentLadVal(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsDialog)
                ((LadUnitParamsDialog)d).OnCurrentLadValChanged(e);
        }

        /// <summary>
        /// Selecting a value refreshes its type description and shows its comment.
        /// </summary>
        protected void OnCurrentLadValChanged(DependencyPropertyChangedEventArgs e)
        {
            LoadDescription();
            LoadCommentOnUI();
        }

        /// <summary>
        /// Brings the whole view in line with Core. A null unit only clears the selected value.
        /// </summary>
        protected void Reset()
        {
            ILadUnit unit = Core;
            if (unit == null)
            {
                CurrentLadVal = null;
                return;
            }

            // An empty unit clears the selection, but the shape view and lists are still updated.
            if (unit.Count == 0)
            {
                CurrentLadVal = null;
            }

            // Chooses the shape view and outline list for the unit's shape. A missing or unknown
            // shape leaves the visibility and OutlineList as they were.
            switch (unit.Type?.Shape?.E)
            {
                case Enum_ILadUnitShape.Input:
                case Enum_ILadUnitShape.Special:
                    UI_Shape_IO.Visibility = Visibility.Visible;
                    UI_Shape_Rect.Visibility = Visibility.Collapsed;
                    OutlineList = outlines_i;
                    break;
                case Enum_ILadUnitShape.Output:
                    UI_Shape_IO.Visibility = Visibility.Visible;
                    UI_Shape_Rect.Visibility = Visibility.Collapsed;
                    OutlineList = outlines_o;
                    break;
                case Enum_ILadUnitShape.OutputRect:
                    UI_Shape_IO.Visibility = Visibility.Collapsed;
                    UI_Shape_Rect.Visibility = Visibility.Visible;
                    OutlineList = outlines_r;
                    break;
            }

            if (OutlineList != null)
            {
                if (unit.Type?.Outline != null)
                {
                    // Matches outline and type by their enum E values. If no outline matches,
                    // CurrentOutline becomes null and CurrentType keeps its previous value.
                    CurrentOutline = OutlineList.FirstOrDefault(_outline => _outline.Outline.E == unit.Type.Outline.E);
                    if (CurrentOutline != null)
                    {
                        CurrentType = CurrentOutline.TypeList.FirstOrDefault(_type => _type.Type.E == unit.Type.E);
                    }
                }
            }

            // Comments are reloaded from the values before the text box is refreshed, so the box
            // shows the current store comment.
            LoadComments();
            LoadCommentOnUI();

            LoadDescription();
        }

        /// <summary>
        /// Sizes comments to exactly unit.Count entries, padding with empty strings, then loads
        /// each value's comment. Slots holding null keep whatever string they already had.
        /// </summary>
        protected void LoadComments()
        {
            ILadUnit unit = Core;
            if (unit == null)
                return;

            while (comments.Count > unit.Count)
                comments.RemoveAt(comments.Count - 1);
            while (comments.Count < unit.Count)
                comments.Add("");
            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal val = unit[i];
                if (val == null)
                    continue;
                LoadComment(val);
            }
        }

        /// <summary>
        /// Copies val's comment into every slot whose value shares val's store parent, so slots
        /// that refer to the same storage show one comment. For example, if slots 0 and 2 share a
        /// parent, both receive val.Comment. Constants and values without a store parent are
        /// skipped.
        /// </summary>
        protected void LoadComment(ILadVal val)
        {
            ILadUnit unit = Core;
            if (unit == null)
                return;
            if (val.IsConst)
                return;
            if (val.Store?.Parent == null)
                return;

            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal _val = unit[i];
                if (_val == null)
                    continue;
                if (_val.Store?.Parent == null)
                    continue;
                if (_val.Store.Parent != val.Store.Parent)
                    continue;

                // Pads the list in case this runs before LoadComments has sized it.
                while (i >= comments.Count)
                    comments.Add("");
                comments[i] = val.Comment;
            }
        }

        /// <summary>
        /// Shows the selected value's comment, using its ID as the slot index. A null value or an
        /// ID outside the list shows an empty box.
        /// </summary>
        protected void LoadCommentOnUI()
        {
            ILadVal val = CurrentLadVal;
            if (val == null || val.ID < 0 || val.ID >= comments.Count)
            {
                // The flag stays set around the write so that TX_Comment_TextChanged does not save
                // this text back into the comments list.
                tx_comment_changing = true;
                TX_Comment.Text = "";
                tx_comment_changing = false;
                return;
            }

            tx_comment_changing = true;
            TX_Comment.Text = comments[val.ID];
            tx_comment_changing = false;
        }

        /// <summary>
        /// Mirrors LoadComment in the other direction: it writes the text box into every slot that
        /// shares the selected value's store parent. Only the comments list changes, not the
        /// stores.
        /// </summary>
        protected void SaveCommentFromUI()
        {
            ILadUnit unit = Core;
            if (unit == null)
                return;
            ILadVal val = CurrentLadVal;
            if (val == null)
                return;
            if (val.IsConst)
                return;
            if (val.Store?.Parent == null)
                return;

            string comment = TX_Comment.Text;
            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal _val = unit[i];
                if (_val == null)
                    continue;
                if (_val.Store?.Parent == null)
                    continue;
                if (_val.Store.Parent != val.Store.Parent)
                    continue;

                while (i >= comments.Count)
                    comments.Add("");
                comments[i] = comment;
            }
        }

        /// <summary>
        /// Builds text of the form [Dat]FullName(a/b/...) that lists the store base of each
        /// instance of the selected value's type. Instances without a base are left out, and so are
        /// instances the loaded device does not support when a device is present.
        /// </summary>
        protected void LoadDescription()
        {
            IDevice device = App.MC.Pro?.Device;
            ILadValType valtype = CurrentLadVal?.Type;
            if (valtype == null)
            {
                TB_Desc.Text = "";
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            sb.Append(valtype.Dat);
            sb.Append("]");
            sb.Append(valtype.FullName);
            sb.Append("(");
            // Stays true until the first entry is written, so "/" goes only between entries.
            bool space = true;
            foreach (ILadVal _val in valtype.Instances)
            {
                if (_val.Store?.Bas == null)
                    continue;
                if (device != null)
                    if (!_val.Store.Bas.IsSupportedInDevice(device))
                        continue;
                if (!space)
                    sb.Append("/");

                // Word-bit instances print the base followed by 0.0. Bit-word instances get a K32
                // prefix when the store data size is 4 and K16 otherwise, followed by the base and
                // 0. For example, a plain instance whose base prints as B, followed by a 4-byte
                // bit-word one with the same base, gives (B/K32B0).
                if (_val.IsWordBit)
                {
                    sb.Append(_val.Store.Bas);
                    sb.Append("0.0");
                }
                else if (_val.IsBitWord)
                {
                    if (_val.Store.Dat.SizeOf == 4)
                        sb.Append("K32");
                    else
                        sb.Append("K16");
                    sb.Append(_val.Store.Bas);
                    sb.Append("0");
                }
                else
                {
                    sb.Append(_val.Store.Bas);
                }

                space = false;
            }
            sb.Append(")");
            TB_Desc.Text = sb.ToString();
        }

        /// <summary>
        /// Copies the edited comments into the store of each non-constant value; this is the only
        /// step that moves edits out of the comments list. It stops at the first slot past the end
        /// of the list.
        /// </summary>
        public void ApplyCommentModified()
        {
            ILadUnit unit = Core;
            if (unit == null)
                return;
            
            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal val = unit[i];
                if (val?.Store == null)
                    continue;
                if (val.IsConst)
                    continue;

                if (i >= comments.Count)
                    break;

                val.Store.Comment = comments[i];
            }
        }

        /// <summary>
        /// Dialog title, looked up through App.LS under the dialog's resource key.
        /// </summary>
        public object Title => App.LS["Dialog.LadUnitProperties"];

        public event RoutedEventHandler Yes;

        public event RoutedEventHandler No;

        public event RoutedEventHandler Help;

        /// <summary>
        /// The button handlers raise the matching dialog event with the dialog as sender.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
            Help?.Invoke(this, e);
        }

        /// <summary>
        /// Ignores changes made by LoadCommentOnUI, so only the user's typing is saved to the
        /// comments list, as it is typed.
        /// </summary>
        private void TX_Comment_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tx_comment_changing)
                return;

            SaveCommentFromUI();
        }

        /// <summary>
        /// Saves the text for the previously selected value before switching. Setting CurrentLadVal
        /// reloads the text box from the comments list and would otherwise drop unsaved text.
        /// </summary>
        private void UI_Shape_IO_LadValSelected(object sender, LadValSelectedEventArgs e)
        {
            SaveCommentFromUI();
            CurrentLadVal = e.LadVal;
        }

        /// <summary>
        /// Same as the IO view handler, for the rectangle-shaped view.
        /// </summary>
        private void UI_Shape_Rect_LadValSelected(object sender, LadValSelectedEventArgs e)
        {
            SaveCommentFromUI();
            CurrentLadVal = e.LadVal;
        }

        /// <summary>
        /// Groups the types that share one outline; ToString returns the outline's own text.
        /// </summary>
        public class OutlineItem
        {
            private ILadUnitOutline outline;
            private List<TypeItem> typelist = new List<TypeItem>();

            public OutlineItem(ILadUnitOutline _outline)
            {
                outline = _outline;
            }

            public override string ToString()
            {
                return outline.ToString();
            }

            public ILadUnitOutline Outline => outline;
            public List<TypeItem> TypeList => typelist;
        }

        /// <summary>
        /// Wraps one unit type; ToString gives its name and description separated by a space.
        /// </summary>
        public class TypeItem
        {
            private ILadUnitType type;

            public TypeItem(ILadUnitType _type)
            {
                type = _type;
            }

            public override string ToString()
            {
                return string.Format("{0} {1}", type.Name, type.Description);
            }

            public ILadUnitType Type => type;
        }

        /// <summary>
        /// Outline groups for the Input/Special, Output and OutputRect shapes, rebuilt by
        /// OnTypeSourcesChanged.
        /// </summary>
        private List<OutlineItem> outlines_i = new List<OutlineItem>();
        private List<OutlineItem> outlines_o = new List<OutlineItem>();
        private List<OutlineItem> outlines_r = new List<OutlineItem>();
        /// <summary>
        /// One comment per unit slot, where index i matches unit[i]. Edits stay here until
        /// ApplyCommentModified runs.
        /// </summary>
        private List<string> comments = new List<string>();
        /// <summary>
        /// True while code sets TX_Comment.Text, so that change is not treated as user input.
        /// </summary>
        private bool tx_comment_changing;
        /// <summary>
        /// Value and Text recorded in OnValPropertyChanging, compared in OnValPropertyChanged.
        /// </summary>
        private ILadVal _changing_val;
        private string _changing_val_text;
    }
}
