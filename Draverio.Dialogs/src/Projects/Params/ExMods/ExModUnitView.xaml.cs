/*
 * Draws one slot of an extension-module collection as a tile. It sizes itself from the slot's type
 * and parent, shows the LN_H and LN_V lines only while enabled and the slot is unused, and tints
 * its rectangles by mouse state. Update does all of this and is rerun on a Core change, on the
 * model's PropertyChanged, on IsEnabled changes and on mouse events. Menu actions shift slots
 * inside the parent by copying neighbours with Load, then ask the ancestor ExModView, found when
 * the tile loads, to refresh.
 */
using System;
using Draverio.Common.Params;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Projects.Params.ExMods
{
    /// <summary>
    /// ExModUnitView.xaml 的交互逻辑
    /// </summary>
    public partial class ExModUnitView : UserControl
    {
        /// <summary>
        /// These sizes are static and shared by every tile, so a change applies to all tiles at
        /// their next Update.
        /// </summary>
        public static double Width_FGs = 100.0;
        public static double Height_FGs = 150.0;
        public static double Width_FGr = 100.0;
        public static double Height_FGr = 320.0;
        public static double Width_FAs = 100.0;
        public static double Height_FAs = 320.0;
        public static double Width_Plugin = 200.0;
        public static double Height_Plugin = 200.0;

        public ExModUnitView()
        {
            this.InitializeComponent();
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        public IExModUnit Core
        {
            get => (IExModUnit)this.GetValue(ExModUnitView.CoreProperty);
            set => this.SetValue(ExModUnitView.CoreProperty, value);
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IExModUnit), typeof(ExModUnitView), new PropertyMetadata(null, ExModUnitView.OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExModUnitView view)
                view.OnCoreChanged(e);
        }
        /// <summary>
        /// Detaches from the old model before attaching to the new one, so a replaced model no
        /// longer triggers updates of this tile. Insert is shown only when Core is non-null and
        /// IsPlugin is false; a null Core makes the comparison false and collapses it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IExModUnit oM)
                oM.PropertyChanged -= this.OnCorePropertyChanged;
            if (e.NewValue is IExModUnit nM)
                nM.PropertyChanged += this.OnCorePropertyChanged;
            this.MI_Insert.Visibility = ((this.Core?.IsPlugin) == false) ? Visibility.Visible : Visibility.Collapsed;
            this.Update();
        }

        #region Update
        /// <summary>
        /// Leaves size and visuals untouched while Core, its Parent or its Type is missing. A
        /// plugin type gets 200×200. Otherwise a Mini or CAN parent gives 100×320 and any other
        /// parent 100×150.
        /// </summary>
        public void Update()
        {
            if (this.Core == null)
                return;
            if (this.Core.Parent == null)
                return;
            if (this.Core.Type == null)
                return;
            if (this.Core.Type.IsPlugin)
            {
                this.Width = Width_Plugin;
                this.Height = Height_Plugin;
            }
            else
            {
                this.Width = (this.Core.Parent.IsMini || this.Core.Parent.IsCAN) ? Width_FGr : Width_FGs;
                this.Height = (this.Core.Parent.IsMini || this.Core.Parent.IsCAN) ? Height_FGr : Height_FGs;
            }
            if (!this.IsEnabled)
            {
                this.LN_H.Visibility = Visibility.Collapsed;
                this.LN_V.Visibility = Visibility.Collapsed;
            }
            else if (this.Core == null || this.Core.IsUsed)
            {
                this.LN_H.Visibility = Visibility.Collapsed;
                this.LN_V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.LN_H.Visibility = Visibility.Visible;
                this.LN_V.Visibility = Visibility.Visible;
            }
            // The pressed state is tested before plain hover, because the pressed case also counts
            // as hovering. New brushes are created on every call.
            if (this.IsMouseOver && System.Windows.Input.Mouse.PrimaryDevice.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.RN_New.Fill = new SolidColorBrush(Color.FromArgb(255, 130, 195, 145));
                this.RN_Edit.Stroke = new SolidColorBrush(Color.FromArgb(255, 24, 42, 118));
                this.RN_Edit.Fill = new SolidColorBrush(Color.FromArgb(64, 154, 154, 217));
            }
            else if (this.IsMouseOver)
            {
                this.RN_New.Fill = new SolidColorBrush(Color.FromArgb(255, 194, 252, 197));
                this.RN_Edit.Stroke = new SolidColorBrush(Color.FromArgb(255, 24, 42, 118));
                this.RN_Edit.Fill = new SolidColorBrush(Color.FromArgb(32, 202, 202, 255));
            } else
            {
                this.RN_New.Fill = Brushes.Transparent;
                this.RN_Edit.Stroke = Brushes.Transparent;
                this.RN_Edit.Fill = Brushes.Transparent;
            }
        }
        #endregion

        private ExModView root;
        /// <summary>
        /// root is held only while the tile is loaded. The handlers use root?, so a menu action
        /// without an ancestor ExModView changes the model but refreshes nothing.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) { this.root = this.FindAncestor<ExModView>(); }
        private void OnUnloaded(object sender, RoutedEventArgs e) { this.root = null; }

        /// <summary>
        /// Disabling the tile reruns Update, which hides both lines.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsEnabledProperty)
                this.Update();
        }
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            this.Update();
        }
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.Update();
        }
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.Update();
        }
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.Update();
        }
        
        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Update();
        }
        /// <summary>
        /// Uses the slot's ID as its position in Parent. Plugins are ignored, and a used last slot
        /// stops the action with a message. Otherwise each slot from the end down to ID+1 loads its
        /// predecessor, and this slot is then marked unused. Example: Count 4, ID 1 gives
        /// p[3]←p[2], p[2]←p[1], then p[1] is marked empty.
        /// </summary>
        private void MI_Insert_Click(object sender, RoutedEventArgs e)
        {
            var s = this.Core;
            var p = s.Parent;
            if (s.IsPlugin)
                return;
            if (p[p.Count - 1].IsUsed)
            {
                Common.App.MW.ShowUnder(Common.Properties.Resources.Message_NoMoreEmptySpace);
                return;
            }
            for (int i = p.Count - 1; i > s.ID; i--)
                p[i].Load(p[i - 1]);
            s.IsUsed = false;
            this.root?.Update();
        }
        /// <summary>
        /// A plugin slot is only marked unused. Otherwise the later slots move one place back and
        /// the last slot is marked unused. Example: Count 4, ID 1 gives p[1]←p[2], p[2]←p[3], then
        /// p[3] is marked empty.
        /// </summary>
        private void MI_Remove_Click(object sender, RoutedEventArgs e)
        {
            var s = this.Core;
            var p = s.Parent;
            if (s.IsPlugin)
            {
                s.IsUsed = false;
                this.root?.Update();
                return;
            }
            for (int i = s.ID; i < p.Count - 1; i++)
                p[i].Load(p[i + 1]);
            p[p.Count - 1].IsUsed = false;
            this.root?.Update();
        }
        /// <summary>
        /// The reordering itself is done by the parent collection; this tile only asks the ancestor
        /// view to redraw.
        /// </summary>
        private void MI_Forward_Click(object sender, RoutedEventArgs e)
        {
            this.Core.Parent.MoveForward(this.Core);
            this.root?.Update();
        }
        private void MI_Backward_Click(object sender, RoutedEventArgs e)
        {
            this.Core.Parent.MoveBackward(this.Core);
            this.root?.Update();
        }
    }
}
