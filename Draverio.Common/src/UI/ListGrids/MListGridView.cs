/*
 * Draws one cell of an MListGrid and lets the user select it and, when the grid allows, edit its
 * text in place. DataContext holds the cell's item. Root links the cell to the grid: it subscribes
 * to SelectionChanged to repaint the highlight, binds Width to ColumnWidth and chooses the text
 * binding. A double click swaps the TextBlock for a TextBox bound to the grid's Binding. EndEdit
 * swaps it back and reports the end or the cancel to the grid. Create and Free recycle views
 * through one static stack.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.ListGrids
{
    /// <summary>
    /// One cell of an <see cref="MListGrid"/>; its DataContext is the cell's item. It shows the
    /// item through the grid's ReadonlyTextBinding (else Binding, else the item itself), is
    /// highlighted while it holds the selected item, selects it on a click and, when the grid's
    /// E allows a TextBox, edits the grid's Binding on a double click: Enter or leaving the box
    /// ends the edit, Escape cancels it. The static brushes are the look every cell shares; the
    /// program's colour settings replace them. Views are pooled by Create and Free.
    /// </summary>
    public class MListGridView : Border
    {
        public static Brush Background_Default = Brushes.White;
        public static Brush Foreground_Default = Brushes.Black;
        public static Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 208, 208, 208));
        public static Brush Background_Selected = new SolidColorBrush(Color.FromArgb(255, 51, 153, 255));
        public static Brush Foreground_Selected = Brushes.White;
        public static Brush BorderBrush_Selected = new SolidColorBrush(Color.FromArgb(255, 0, 102, 204));
        public static Brush Background_Multiply = new SolidColorBrush(Color.FromArgb(255, 204, 232, 255));
        public static Brush Foreground_Multiply = Brushes.Black;
        public static Brush BorderBrush_Multiply = new SolidColorBrush(Color.FromArgb(255, 153, 209, 255));
        public static Brush Background_Selected_Unfocused = new SolidColorBrush(Color.FromArgb(255, 217, 217, 217));
        public static Brush Foreground_Selected_Unfocused = Brushes.Black;
        public static Brush BorderBrush_Selected_Unfocused = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160));
        public static Brush Background_Multiply_Unfocused = new SolidColorBrush(Color.FromArgb(255, 236, 236, 236));
        public static Brush Foreground_Multiply_Unfocused = Brushes.Black;
        public static Brush BorderBrush_Multiply_Unfocused = new SolidColorBrush(Color.FromArgb(255, 200, 200, 200));

        /// <summary>
        /// The pool is shared by all grids, and a pooled view keeps no Root or item.
        /// </summary>
        private static readonly Stack<MListGridView> pool = new Stack<MListGridView>();

        public static MListGridView Create()
        {
            // A view taken from the pool needs Root and DataContext set again before use.
            return pool.Count > 0 ? pool.Pop() : new MListGridView();
        }

        public static void Free(MListGridView view)
        {
            // The edit is cancelled while Root is still set, so the grid is still told of the
            // cancel.
            view.EndEdit(false);
            // Clearing Root unhooks SelectionChanged, so the grid no longer holds or repaints the
            // pooled view.
            view.Root = null;
            view.DataContext = null;
            pool.Push(view);
        }

        private readonly TextBlock text;
        private TextBox editor;
        private MListGrid root;

        public MListGridView()
        {
            text = new TextBlock() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 2, 0), TextTrimming = TextTrimming.CharacterEllipsis };
            Child = text;
            BorderThickness = new Thickness(0, 0, 1, 1);
            DataContextChanged += (s, e) => UpdateContent();
        }

        public MListGrid Root
        {
            get { return root; }
            set
            {
                // The old grid is unhooked first, so a view moved between grids never answers
                // both.
                if (root != null) root.SelectionChanged -= OnRootSelectionChanged;
                root = value;
                if (root != null)
                {
                    root.SelectionChanged += OnRootSelectionChanged;
                    BindingOperations.SetBinding(this, WidthProperty, new Binding(nameof(MListGrid.ColumnWidth)) { Source = root, Mode = BindingMode.OneWay });
                }
                else BindingOperations.ClearBinding(this, WidthProperty);
                UpdateContent();
            }
        }

        private void OnRootSelectionChanged(object sender, MListGridSelectionChangedEventArgs e)
        {
            UpdateBrush();
        }

        private void UpdateContent()
        {
            // ReadonlyTextBinding, when set, wins for display; editing always writes through
            // Binding.
            BindingBase binding = root?.ReadonlyTextBinding ?? root?.Binding;
            if (DataContext != null && binding != null) text.SetBinding(TextBlock.TextProperty, binding);
            else
            {
                BindingOperations.ClearBinding(text, TextBlock.TextProperty);
                // Without a binding or an item, the text is the item's ToString, or empty when
                // there is no item.
                text.Text = DataContext?.ToString() ?? string.Empty;
            }
            UpdateBrush();
        }

        private void UpdateBrush()
        {
            // Only the very same object counts as selected; an equal but distinct item stays
            // unmarked.
            bool selected = root != null && DataContext != null && ReferenceEquals(root.SelectedItem, DataContext);
            bool focused = root?.IsKeyboardFocusWithin == true;
            // E.g. the selected cell of a grid without keyboard focus gets
            // Background_Selected_Unfocused.
            Background = !selected ? Background_Default : focused ? Background_Selected : Background_Selected_Unfocused;
            text.Foreground = !selected ? Foreground_Default : focused ? Foreground_Selected : Foreground_Selected_Unfocused;
            BorderBrush = !selected ? BorderBrush_Default : focused ? BorderBrush_Selected : BorderBrush_Selected_Unfocused;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (root == null || DataContext == null) return;
            root.Select(DataContext);
            // The first click of a double click has already selected the item. The second click,
            // with ClickCount 2, opens the editor when E has the TextBox flag and Binding is set.
            if (e.ClickCount == 2 && (root.E & Enum_MListGrid.TextBox) != 0 && root.Binding != null) StartEdit();
            e.Handled = true;
        }

        private void StartEdit()
        {
            editor = new TextBox() { VerticalContentAlignment = VerticalAlignment.Center };
            BindingOperations.SetBinding(editor, TextBox.TextProperty, root.Binding);
            editor.KeyDown += Editor_KeyDown;
            // Leaving the box keeps the text, as Enter does.
            editor.LostKeyboardFocus += (s, e) => EndEdit(true);
            Child = editor;
            root.IvEditStart(DataContext);
            editor.Focus();
            editor.SelectAll();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter) { EndEdit(true); e.Handled = true; }
            else if (e.Key == Key.Escape) { EndEdit(false); e.Handled = true; }
        }

        private void EndEdit(bool commit)
        {
            if (editor == null) return;
            // The field is cleared before Child changes. Removing the box takes its focus, which
            // raises LostKeyboardFocus and calls EndEdit(true) again; the null field makes that
            // call return at once, so Escape is not turned into a commit.
            TextBox box = editor;
            editor = null;
            // TextBox.Text writes to its source on focus loss by default, so Enter needs this
            // explicit update.
            if (commit) BindingOperations.GetBindingExpression(box, TextBox.TextProperty)?.UpdateSource();
            BindingOperations.ClearBinding(box, TextBox.TextProperty);
            Child = text;
            if (root == null) return;
            if (commit) root.IvEditEnd(DataContext);
            else root.IvEditCancel(DataContext);
            root.Focus();
        }
    }
}
