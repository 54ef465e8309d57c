/*
 * Binds a WPF user control to an MDockTree node and mirrors the node's state into the control.
 * Setting Tree subscribes to the tree's Post event, makes this control the tree's Ador, and hooks
 * change events on the tree's Content. Replacing Tree undoes all of this for the old tree.
 * OnTreeReceive then handles posted events for this tree only, copying Content, focus and float
 * state into the control's own Content, IsDockFocus and IsFloat. A "Content" change arrives as a
 * PropChanging then PropChanged pair, so content handlers move from the outgoing object to the
 * incoming one.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace Draverio.Dock
{
    /// <summary>
    /// MDockToolBarAdor.xaml 的交互逻辑
    /// </summary>
    public partial class MDockToolBarAdor : UserControl, IMDockAdor
    {
        public MDockToolBarAdor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The change callback routes through OnTreeChanged, which unhooks the previous tree before
        /// hooking the new one, so one control never listens to two trees.
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
    "Tree",
    typeof(MDockTree),
    typeof(MDockToolBarAdor),
    new PropertyMetadata(null, OnPropertyChanged_Tree)
    );
        public MDockTree Tree { get => (MDockTree)GetValue(TreeProperty); set => SetValue(TreeProperty, value); }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockToolBarAdor v)
                v.OnTreeChanged(e);
        }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching first stops the old tree from posting to this control and clears its Ador
            // back-reference, so the old tree no longer points here.
            if (e.OldValue is MDockTree o)
            {
                o.Post -= OnTreeReceive;
                o.Ador = null;
                if (o.Content is INotifyPropertyChanged v)
                    v.PropertyChanged -= OnContentPropertyChanged;
                if (o.Content is FrameworkElement v1)
                    v1.IsVisibleChanged -= OnContentIsVisibleChanged;
            }
            if (e.NewValue is MDockTree n)
            {
                n.Post += OnTreeReceive;
                n.Ador = this;
                if (n.Content is INotifyPropertyChanged v)
                    v.PropertyChanged += OnContentPropertyChanged;
                if (n.Content is FrameworkElement v1)
                    v1.IsVisibleChanged += OnContentIsVisibleChanged;
            }
            // Re-reads focus and float state from the new tree, and falls back to false when Tree is null.
            IsDockFocus = Tree?.IsFocused ?? false;
            IsFloat = Tree?.IsSingleFloat() ?? false;
        }

        public static readonly DependencyProperty IsDockFocusProperty = DependencyProperty.Register(
    "IsDockFocus",
    typeof(bool),
    typeof(MDockToolBarAdor),
    new PropertyMetadata(false, OnPropertyChanged_IsDockFocus)
    );
        /// <summary>
        /// The setter is private, so only this class sets the flag, from the tree's IsFocused.
        /// </summary>
        public bool IsDockFocus { get => (bool)GetValue(IsDockFocusProperty); private set => SetValue(IsDockFocusProperty, value); }
        private static void OnPropertyChanged_IsDockFocus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockToolBarAdor v)
                v.OnIsDockFocusChanged(e);
        }
        /// <summary>
        /// Derived classes can override this to react to focus changes.
        /// </summary>
        protected virtual void OnIsDockFocusChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        public static readonly DependencyProperty IsFloatProperty = DependencyProperty.Register(
    "IsFloat",
    typeof(bool),
    typeof(MDockToolBarAdor),
    new PropertyMetadata(false, OnPropertyChanged_IsFloat)
    );
        /// <summary>
        /// The setter is private; the value comes only from the tree's IsSingleFloat().
        /// </summary>
        public bool IsFloat { get => (bool)GetValue(IsFloatProperty); private set => SetValue(IsFloatProperty, value); }
        private static void OnPropertyChanged_IsFloat(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockToolBarAdor v)
                v.OnIsFloatChanged(e);
        }
        protected virtual void OnIsFloatChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Explicit interface members forward to the inherited IsVisible and Visibility, so code
        /// holding an IMDockAdor can read and set them.
        /// </summary>
        bool IMDockAdor.IsVisible => IsVisible;
        Visibility IMDockAdor.Visibility { get => Visibility; set => Visibility = value; }

        /// <summary>
        /// Does nothing when no tree is set; otherwise shows the tree's Content as this control's
        /// Content.
        /// </summary>
        public void UpdateBase()
        {
            if (Tree == null)
                return;
            Content = Tree?.Content;
        }

        FrameworkElement ui_left;
        /// <summary>
        /// Caches PART_Left only when the template provides it as a FrameworkElement; otherwise
        /// ui_left keeps its previous value.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DependencyObject o = null;
            if ((o = GetTemplateChild("PART_Left")) is FrameworkElement v)
                ui_left = v;
        }

        private void OnContentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        private void OnContentIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void OnTreeReceive(object sender, MDockEventArgs e)
        {
            // Events posted for any other tree are ignored.
            if (e.Tree != Tree)
                return;
            if (e.E == Enum_MDockEvent.PropChanging)
            {
                // During PropChanging, Tree.Content is still the outgoing object, so its handlers
                // are removed here before the swap.
                if (e.PropName.Equals("Content"))
                {
                    if (Tree.Content is INotifyPropertyChanged n)
                        n.PropertyChanged -= OnContentPropertyChanged;
                    if (Tree.Content is FrameworkElement n1)
                        n1.IsVisibleChanged -= OnContentIsVisibleChanged;
                }
            }
            else if (e.E == Enum_MDockEvent.PropChanged)
            {
                // After the swap, Tree.Content is the new object: handlers are attached and it
                // becomes Content. For other names, "IsVisible" re-copies content through
                // UpdateBase, "IsFocused" refreshes IsDockFocus, and "E" recomputes IsFloat. Any
                // other name is ignored.
                if (e.PropName.Equals("Content"))
                {
                    if (Tree.Content is INotifyPropertyChanged n)
                        n.PropertyChanged += OnContentPropertyChanged;
                    if (Tree.Content is FrameworkElement n1)
                        n1.IsVisibleChanged += OnContentIsVisibleChanged;
                    Content = Tree?.Content;
                }
                else if (e.PropName.Equals("IsVisible"))
                    UpdateBase();
                else if (e.PropName.Equals("IsFocused"))
                    IsDockFocus = Tree.IsFocused;
                else if (e.PropName.Equals("E"))
                    IsFloat = Tree.IsSingleFloat();
            }
        }
    }
}
