/*
 * Each cell is a Border whose Child swaps among a text block, a check box and a short-lived
 * editor. Its state comes from two inputs, Column and DataContext; changing either reruns
 * UpdateContent, which clears the old bindings before attaching new ones, and UpdateBase then
 * colours the cell from the grid's brush list and selection. The grid is reached only through the
 * column's Parent, so a cell without a column ignores presses and draws with the default brushes.
 * EndEdit is the only place that lets an editor go.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// One cell of an <see cref="MDataGrid"/>: the item of row Row (its DataContext, set by the
    /// MVirStack) shown through Column's bindings (ReadonlyTextBinding, else Binding; a check box
    /// for CheckBox columns), as wide as the column. A click selects the cell (with Shift, extends
    /// the selection); a double click on an editable column edits Binding in place (text, value,
    /// combo or ladder value box, by the column's E): Enter or leaving the editor writes it back,
    /// Escape drops it. Views are pooled by Create and Free.
    /// </summary>
    public class MDataGridView : Border
    {
        /// <summary>
        /// Fallback colours for when the grid's brush list gives null for a slot; they are static
        /// and assignable, so a change affects every cell drawn afterwards.
        /// </summary>
        public static Brush Background_Default = Brushes.White;
        public static Brush Background_Selected = new SolidColorBrush(Color.FromArgb(255, 51, 153, 255));
        public static Brush Foreground_Default = Brushes.Black;
        public static Brush Foreground_Selected = Brushes.White;
        public static Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 208, 208, 208));

        /// <summary>
        /// Shared by every grid; only Create takes views out of it.
        /// </summary>
        private static readonly Stack<MDataGridView> pool = new Stack<MDataGridView>();

        /// <summary>
        /// A pooled view keeps its old Row and pressed flag, since Free resets neither, so the
        /// caller must set Row as well as Column.
        /// </summary>
        public static MDataGridView Create()
        {
            return pool.Count > 0 ? pool.Pop() : new MDataGridView();
        }

        public static void Free(MDataGridView view)
        {
            // EndEdit runs while Column is still set, so the editor's value is dropped without
            // writing back and Root can still be reached; clearing Column and then DataContext
            // each rerun UpdateContent, leaving empty text with the Width binding removed.
            view.EndEdit(false);
            view.Column = null;
            view.DataContext = null;
            pool.Push(view);
        }

        private readonly TextBlock text;
        private readonly CheckBox check;
        /// <summary>
        /// Not null only between StartEdit and EndEdit; editorproperty names the property of the
        /// editor that carries the column's Binding.
        /// </summary>
        private Control editor;
        private DependencyProperty editorproperty;
        private MDataGridColumn column;

        public MDataGridView()
        {
            text = new TextBlock() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 2, 0), TextTrimming = TextTrimming.CharacterEllipsis };
            check = new CheckBox() { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            Child = text;
            // Only the right and bottom edges are drawn, so neighbouring cells share single grid
            // lines.
            BorderThickness = new Thickness(0, 0, 1, 1);
            // Reuse with a new item redraws through this handler.
            DataContextChanged += (s, e) => UpdateContent();
        }

        public MDataGridColumn Column
        {
            get { return column; }
            set
            {
                column = value;
                // The one-way binding keeps the cell as wide as the column through later width
                // changes; a null column clears it, so a pooled view keeps no link to its last
                // column.
                if (column != null) BindingOperations.SetBinding(this, WidthProperty, new Binding(nameof(MDataGridColumn.Width)) { Source = column, Mode = BindingMode.OneWay });
                else BindingOperations.ClearBinding(this, WidthProperty);
                UpdateContent();
            }
        }

        public int Row { get; set; }

        private MDataGrid Root { get { return column?.Parent; } }

        private int X
        {
            get
            {
                MDataGrid root = Root;
                if (root == null) return -1;
                // The column's index, not counting the leading row column when the grid has one:
                // with HasLeftRow true, the column at index 2 gives X = 1. A column missing from
                // Columns gives -1, or -2 with a leading row.
                return root.Columns.IndexOf(column) - (root.HasLeftRow() ? 1 : 0);
            }
        }

        private void UpdateContent()
        {
            // Both bindings are cleared and the text emptied first, so a reused view never shows
            // the previous item's value.
            BindingOperations.ClearBinding(text, TextBlock.TextProperty);
            BindingOperations.ClearBinding(check, ToggleButtonIsChecked);
            text.Text = string.Empty;
            // Without a column or an item, or on the placeholder new-line row, the cell is empty
            // text, but UpdateBase still runs so the colours match the selection.
            if (column == null || DataContext == null || DataContext is MDataGridNewline) { Child = text; UpdateBase(); return; }
            // A check box needs both the CheckBox flag and a Binding; without the Binding the
            // column falls back to text.
            if ((column.E & Enum_MDataGridColumn.CheckBox) != 0 && column.Binding != null)
            {
                Child = check;
                check.SetBinding(ToggleButtonIsChecked, column.Binding);
            }
            else
            {
                Child = text;
                // ReadonlyTextBinding wins over Binding for display; with neither, the item's own
                // ToString is shown.
                BindingBase binding = column.ReadonlyTextBinding ?? column.Binding;
                if (binding != null) text.SetBinding(TextBlock.TextProperty, binding);
                else text.Text = DataContext.ToString();
            }
            UpdateBase();
        }

        /// <summary>
        /// Whether this cell is inside the grid's selection.
        /// </summary>
        public bool IsSelected { get { return Root?.IsSelected(X, Row) == true; } }

        private static DependencyProperty ToggleButtonIsChecked { get { return System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty; } }

        internal void UpdateBase()
        {
            // Selected cells take brush slots 2 and 3 of the grid's list, other cells slots 0 and
            // 1, and a null slot falls back to the static defaults. Root is used without ?. in the
            // selected branch because selected can only be true when Root is not null.
            bool selected = Root?.IsSelected(X, Row) == true;
            text.TextAlignment = Root?.ItemTextAlignment ?? TextAlignment.Left;
            Background = selected ? (Root.GetBrushListItem(2) ?? Background_Selected) : (Root?.GetBrushListItem(0) ?? Background_Default);
            text.Foreground = selected ? (Root.GetBrushListItem(3) ?? Foreground_Selected) : (Root?.GetBrushListItem(1) ?? Foreground_Default);
            BorderBrush = BorderBrush_Default;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            MDataGrid root = Root;
            if (root == null) return;
            root.Focus();
            // The column is told of the press before the selection changes, so its handlers see
            // the old selection.
            column.IvMouseDown(CreateGroupEventArgs(e));
            pressed = true;
            // Shift extends the selection through Multi; a plain press replaces it through Select.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0) root.Multi(X, Row);
            else root.Select(X, Row);
            // A double click edits only when some editable flag other than CheckBox is set, the
            // column has a Binding and there is an item.
            if (e.ClickCount == 2 && (column.E & Enum_MDataGridColumn.EditableMask & ~Enum_MDataGridColumn.CheckBox) != 0 && column.Binding != null && DataContext != null) StartEdit();
            e.Handled = true;
        }

        /// <summary>
        /// Set by a press on this cell and cleared on release or when the pointer leaves, so a
        /// press dragged off and released elsewhere raises no Click.
        /// </summary>
        private bool pressed;

        /// <summary>
        /// A press and release on the same cell is a click of the column (its Click event).
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // With no matching press, as after leaving the cell, the release does nothing.
            if (!pressed || column == null || DataContext == null) return;
            pressed = false;
            column.IvClick(CreateGroupEventArgs<RoutedEventArgs>(e));
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            pressed = false;
        }

        private MDataGridControlGroupEventArgs<T> CreateGroupEventArgs<T>(T e)
        {
            // Bundles the raw event with this cell's item and view, so column handlers can tell
            // which row was hit.
            return new MDataGridControlGroupEventArgs<T>() { InternalEvent = e, Data = DataContext, ItemView = this, Border = this };
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Reports the cell now under the pointer to the grid by its X and Row.
            Root?.MouseTaskEnter(X, Row);
        }

        private void StartEdit()
        {
            // On the new-line placeholder a double click asks the grid to create an item for this
            // column from an empty string instead of opening an editor.
            if (DataContext is MDataGridNewline)
            {
                Root.CreateItem(column, string.Empty);
                return;
            }
            editor = CreateEditor(out editorproperty);
            // Whether typing writes through before EndEdit depends on the Binding's own
            // UpdateSourceTrigger; EndEdit with commit forces the write with UpdateSource.
            BindingOperations.SetBinding(editor, editorproperty, column.Binding);
            editor.KeyDown += Editor_KeyDown;
            // Focus moving to an element inside the editor does not end the edit. Once EndEdit has
            // cleared editor, the ?. yields null, null ?? false is false, and later focus events
            // do nothing.
            editor.LostKeyboardFocus += (s, e) => { if (!editor?.IsKeyboardFocusWithin ?? false) EndEdit(true); };
            Child = editor;
            // The grid hears of the edit after the editor is in place but before it takes focus.
            Root.IvEditStart(DataContext, column);
            editor.Focus();
            (editor as TextBox)?.SelectAll();
        }

        /// <summary>
        /// The editor the column's E asks for, and the property its Binding goes to: an
        /// MLadValBox (LadVal), a combo box over ItemsSourceBinding (SelectedItem), an MValueBox
        /// for Int or Double columns (ValueI, ValueD, within the column's range bindings) or a
        /// text box (Text).
        /// </summary>
        private Control CreateEditor(out DependencyProperty property)
        {
            // Flags are tried in this order and the first match wins: a column with both ComboBox
            // and Int gets a combo box.
            if ((column.E & Enum_MDataGridColumn.LadValBox) != 0)
            {
                property = MLadValBox.LadValProperty;
                return new MLadValBox();
            }
            if ((column.E & Enum_MDataGridColumn.ComboBox) != 0)
            {
                var combo = new ComboBox();
                if (column.ItemsSourceBinding != null) combo.SetBinding(ItemsControl.ItemsSourceProperty, column.ItemsSourceBinding);
                property = System.Windows.Controls.Primitives.Selector.SelectedItemProperty;
                return combo;
            }
            if ((column.E & (Enum_MDataGridColumn.Int | Enum_MDataGridColumn.Double)) != 0)
            {
                // OnlyInt follows the Int flag, so a column with both Int and Double edits
                // integers through ValueI.
                var box = new MValueBox() { OnlyInt = (column.E & Enum_MDataGridColumn.Int) != 0 };
                // Each range binding is optional; an unset one leaves the box's own value.
                if (column.MininumBinding != null) box.SetBinding(MValueBox.MininumProperty, column.MininumBinding);
                if (column.MaxinumBinding != null) box.SetBinding(MValueBox.MaxinumProperty, column.MaxinumBinding);
                if (column.NBaseBinding != null) box.SetBinding(MValueBox.NBaseProperty, column.NBaseBinding);
                property = box.OnlyInt ? MValueBox.ValueIProperty : MValueBox.ValueDProperty;
                return box;
            }
            property = TextBox.TextProperty;
            return new TextBox() { VerticalContentAlignment = VerticalAlignment.Center };
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter) { EndEdit(true); e.Handled = true; }
            else if (e.Key == Key.Escape) { EndEdit(false); e.Handled = true; }
        }

        private void EndEdit(bool commit)
        {
            if (editor == null) return;
            Control box = editor;
            // editor is cleared first, so a second call, such as from the focus loss when Child is
            // replaced, returns at once.
            editor = null;
            // UpdateSource must run before ClearBinding; in the other order the typed value would
            // never reach the item.
            if (commit) BindingOperations.GetBindingExpression(box, editorproperty)?.UpdateSource();
            BindingOperations.ClearBinding(box, editorproperty);
            Child = text;
            MDataGrid root = Root;
            if (root == null) return;
            // The grid hears of the end only on commit; Escape and Free end the edit silently.
            if (commit) root.IvEditEnd(DataContext, column);
            // Focus goes back to the grid whether or not the edit was committed.
            root.Focus();
        }
    }
}
