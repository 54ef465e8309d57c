/*
 * Edits the comment of the variable bound as DataContext and places itself on a canvas at Target.
 * When the DataContext changes, the box text is first written back to the previous value's comment
 * and then loaded from the new value, so swapping the DataContext is what saves an edit. Enter
 * raises Commit, and becoming visible focuses the text box and selects all of its text.
 */
using Draverio.Common;
using Draverio.View.Mains;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadCommentTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class LadCommentTextBox : UserControl
    {
        public LadCommentTextBox()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register(nameof(Target), typeof(Point), typeof(LadCommentTextBox),
              new PropertyMetadata(new Point(0, 0), OnPropertyChanged_Target));
        public Point Target
        {
            get { return (Point)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        private static void OnPropertyChanged_Target(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadCommentTextBox LadCommentTextBox)
                LadCommentTextBox.OnTargetChanged(e);
        }
        protected virtual void OnTargetChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateLocation();
        }
        /// <summary>
        /// Clamps Target so the box stays inside its parent: with a 300-wide parent and a 100-wide
        /// box, X 250 becomes 200 and X -20 becomes 0. The Min runs after the Max, so a box wider
        /// than its parent ends up at a negative offset.
        /// </summary>
        protected void UpdateLocation()
        {
            double Left = this.Target.X;
            double Top  = this.Target.Y;
            if (this.Parent is FrameworkElement ctrl_parent)
            {
                Left = Math.Max( Left, 0); Left = Math.Min( Left, ctrl_parent.ActualWidth - this.ActualWidth);
                Top  = Math.Max(  Top, 0); Top  = Math.Min( Top, ctrl_parent.ActualHeight - this.ActualHeight);
            }
            Canvas.SetLeft(this, Left);
            Canvas.SetTop (this, Top);
        }
        #region 事件
        public event RoutedEventHandler
            Commit;
        #endregion
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                // Word-bit stores keep a comment per bit on their parent, keyed by the store's
                // Arg, while other stores use the parent's single Comment. FBD values go through
                // their inner ladder value.
                if (e.OldValue is ILadVal ladval)
                {
                    IValInfo val = ladval.Store?.Parent;
                    // When there is no parent info, the typed text is dropped.
                    if (val != null)
                        if (ladval.Store.IsWordBit)
                        {
                            ladval.Store.Parent.SetCommentWbs(ladval.Store.Arg, this.UI_TextBox.Text);
                        }
                        else val.Comment = this.UI_TextBox.Text;
                }
                else if (e.OldValue is IFbdVal fbdval)
                {
                    IValInfo val = fbdval.LadVal?.Store?.Parent;
                    if (val != null)
                        if (fbdval.LadVal.IsWordBit)
                        {
                            fbdval.LadVal.Store.Parent.SetCommentWbs(fbdval.LadVal.Store.Arg, this.UI_TextBox.Text);
                        }
                        else val.Comment = this.UI_TextBox.Text;
                }
                // If the new DataContext is not a ladder or FBD value, or has no parent info, the
                // text box keeps its previous text.
                if (e.NewValue is ILadVal ladval2)
                {
                    IValInfo val = ladval2.Store?.Parent;
                    if (val != null)
                        if (ladval2.Store.IsWordBit)
                        {
                            UI_TextBox.Text = ladval2.Store.Parent.GetCommentWbs(ladval2.Store.Arg);
                        }
                        else UI_TextBox.Text = val.Comment;
                }
                else if (e.NewValue is IFbdVal fbdval2)
                {
                    IValInfo val = fbdval2.LadVal?.Store?.Parent;
                    if (val != null)
                        if (fbdval2.LadVal.Store.IsWordBit)
                        {
                            UI_TextBox.Text = fbdval2.LadVal.Store.Parent.GetCommentWbs(fbdval2.LadVal.Store.Arg);
                        }
                        else UI_TextBox.Text = val.Comment;
                }
            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Commit is raised in the preview phase, before the inner text box handles the key,
            // and the event is not marked handled here.
            if (e.Key == Key.Enter)
            {
                this.Commit?.Invoke(this, e);
            }
        }
        private void UI_TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change from hidden to visible focuses the box, so the whole old comment is
            // selected and typing replaces it.
            if (!(bool)e.OldValue && (bool)e.NewValue)
            {
                System.Windows.Input.Keyboard.Focus(this.UI_TextBox);
                this.UI_TextBox.SelectAll();
            }
        }
    }
}
