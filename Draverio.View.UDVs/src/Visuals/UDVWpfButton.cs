/*
 * Shows an IUDVButton model, held in the Core dependency property, as a WPF control, and runs the
 * model's action when it is clicked. Assigning Core moves the PropertyChanging and PropertyChanged
 * handlers from the old model to the new one. It also maps the model's Content to a WPF element
 * through the root's GetOrCreate, then calls Update. Update recomputes the brushes, corner radius,
 * template and a two-sided border thickness from the model, the optional UDVStyle, the mouse state
 * and the enabled flags. On load the control looks up its UDVExecutor ancestor, and the press and
 * release handlers run set-value and special actions against that executor's core.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.View.UDVs.Executors;


namespace Draverio.View.UDVs.Visuals
{
    public partial class UDVWpfButton : UserControl, IDisposable
    {
        /// <summary>
        /// Maps model content to WPF elements and supplies the outer enabled flag; it is null after
        /// Dispose, and Update then returns without changing anything.
        /// </summary>
        private UDVWpfRoot root;
        /// <summary>
        /// Set on Loaded and cleared on Unloaded, so clicks run actions only while the control sits
        /// in a loaded tree under an executor.
        /// </summary>
        private UDVExecutor executor;

        public UDVWpfButton(UDVWpfRoot _root)
        {
            this.root = _root;
            this.InitializeComponent();
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
            // The style follows Core.Style one way, so assigning a different model also swaps the
            // WPF style without extra code.
            BindingOperations.SetBinding(this, UserControl.StyleProperty, new Binding("Core.Style") { Source = this, Mode = BindingMode.OneWay });
            // Gives the control a template before any model is assigned; Update later replaces it.
            // The as-cast leaves it null if the resource is not a ControlTemplate.
            this.Template = this.FindResource("DefaultTemplate") as ControlTemplate;
            return;
        }
        public void Dispose()
        {
            // Clearing Core goes through OnCoreChanged, which detaches this control's handlers
            // from the old model and clears Content.
            this.Core = null;
            this.root = null;
            return;
        }

        public IUDVButton Core
        {
            get { return (IUDVButton)this.GetValue(UDVWpfButton.CoreProperty); }
            set { this.SetValue(UDVWpfButton.CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IUDVButton), typeof(UDVWpfButton), new PropertyMetadata(null, UDVWpfButton.OnPropertyChanged_Core));
        /// <summary>
        /// WPF calls this static callback for every instance, and it forwards to the instance's
        /// overridable handler.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfButton)
            {
                ((UDVWpfButton)d).OnCoreChanged(e);
            }
            return;
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Handlers come off the outgoing model before they go on the incoming one, so a model
            // no longer shown cannot trigger Update here.
            if (e.OldValue is IUDVButton od)
            {
                od.PropertyChanging -= this.OnCorePropertyChanging;
                od.PropertyChanged -= this.OnCorePropertyChanged;
            }
            if (e.NewValue is IUDVButton nd)
            {
                nd.PropertyChanging += this.OnCorePropertyChanging;
                nd.PropertyChanged += this.OnCorePropertyChanged;
            }
            // A model with no content leaves the control empty instead of keeping the previous
            // model's element.
            if (this.Core?.Content != null)
            {
                this.Content = this.root.GetOrCreate(this.Core.Content);
            }
            else
            {
                this.Content = null;
            }
            this.Update();
            return;
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)this.GetValue(UDVWpfButton.CornerRadiusProperty); }
            set { this.SetValue(UDVWpfButton.CornerRadiusProperty, value); }
        }
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(UDVWpfButton), new PropertyMetadata(new CornerRadius(), UDVWpfButton.OnPropertyChanged_CornerRadius));
        private static void OnPropertyChanged_CornerRadius(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfButton)
            {
                ((UDVWpfButton)d).OnCornerRadiusChanged(e);
            }
            return;
        }
        /// <summary>
        /// The base does nothing; Update sets CornerRadius from Core.CornerRadius for the template
        /// to use.
        /// </summary>
        protected virtual void OnCornerRadiusChanged(DependencyPropertyChangedEventArgs e)
        {
            return;
        }

        public IUDVStyle UDVStyle
        {
            get { return (IUDVStyle)this.GetValue(UDVWpfButton.UDVStyleProperty); }
            set { this.SetValue(UDVWpfButton.UDVStyleProperty, value); }
        }
        public static readonly DependencyProperty UDVStyleProperty = DependencyProperty.Register(nameof(UDVStyle), typeof(IUDVStyle), typeof(UDVWpfButton), new PropertyMetadata(null, UDVWpfButton.OnPropertyChanged_UDVStyle));
        private static void OnPropertyChanged_UDVStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfButton)
            {
                ((UDVWpfButton)d).OnUDVStyleChanged(e);
            }
            return;
        }
        /// <summary>
        /// UDVStyle supplies both foreground and idle background, so a change to it needs a full
        /// Update.
        /// </summary>
        protected virtual void OnUDVStyleChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
            return;
        }
        
        /// <summary>
        /// Border thickness gives a two-sided edge: the content border plus ZHeight goes on two
        /// sides and the plain border on the other two. For example, BorderThickness 1 and ZHeight
        /// 2 give left and top 1, right and bottom 3 normally, and left and top 3, right and bottom
        /// 1 while pressed.
        /// </summary>
        public void Update()
        {
            if (this.root == null) return;
            if (this.Core == null) return;
            double d2_content_borderthickness = this.Core.BorderThickness;
            double d2_total_borderthickness = d2_content_borderthickness + this.Core.ZHeight;
            // Foreground lookup order is UDVStyle, then the model, then black.
            this.BorderBrush = this.UDVStyle?.Foreground ?? this.Core.Foreground ?? Brushes.Black;
            this.CornerRadius = new CornerRadius(this.Core.CornerRadius);
            // With no model template, the control falls back to its resource template, so clearing
            // the model template restores the default look.
            this.Template = this.Core?.Template?.Template ?? this.FindResource("DefaultTemplate") as ControlTemplate;
            // A null IsEnabled on the model counts as disabled, as does a disabled root. A
            // disabled button ignores hover, press and the style background, and it keeps the
            // unpressed edge.
            if (this.root?.IsEnabled != true || this.Core.IsEnabled?.Value != true)
            {
                this.Background = this.Core.Background ?? Brushes.White;
                this.BorderThickness = new Thickness(d2_content_borderthickness, d2_content_borderthickness, d2_total_borderthickness, d2_total_borderthickness);
                return;
            }
            else if (this.IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                this.Background = this.Core.MouseDownBackground ?? this.Core.Background ?? Brushes.White;
                this.BorderThickness = new Thickness(d2_total_borderthickness, d2_total_borderthickness, d2_content_borderthickness, d2_content_borderthickness);
                return;
            }
            else if (this.IsMouseOver)
            {
                this.Background = this.Core.MouseOverBackground ?? this.Core.Background ?? Brushes.White;
                this.BorderThickness = new Thickness(d2_content_borderthickness, d2_content_borderthickness, d2_total_borderthickness, d2_total_borderthickness);
                return;
            }
            else if (this.UDVStyle != null)
            {
                this.Background = this.UDVStyle.Background ?? this.Core.Background ?? Brushes.White;
                this.BorderThickness = new Thickness(d2_content_borderthickness, d2_content_borderthickness, d2_total_borderthickness, d2_total_borderthickness);
            }
            else
            {
                this.Background = this.Core.Background ?? Brushes.White;
                this.BorderThickness = new Thickness(d2_content_borderthickness, d2_content_borderthickness, d2_total_borderthickness, d2_total_borderthickness);
            }
            return;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The executor is looked up again on every load, so a button moved under another
            // executor acts on that executor.
            this.executor = this.FindAncestor<UDVExecutor>();
            return;
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.executor = null;
            return;
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            return;
        }
        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // The old content element is removed before the model's content changes, so it leaves
            // this control before the replacement element is attached in OnCorePropertyChanged.
            if (e.PropertyName.Equals(nameof(IUDVContentControl.Content)))
            {
                this.Content = null;
            }
            return;
        }
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IUDVContentControl.Content)))
            {
                // A null new content needs nothing here, since OnCorePropertyChanging already
                // cleared Content.
                if (this.Core?.Content != null)
                {
                    this.Content = this.root.GetOrCreate(this.Core.Content);
                }
            }
            // Every model property change, not only Content, redraws the button.
            this.Update();
            return;
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Enter and leave re-evaluate the hover background and edge.
            base.OnMouseEnter(e);
            this.Update();
            return;
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.Update();
            return;
        }

        /// <summary>
        /// Set-value actions run on press. PressOnReleaseOff sets its bool here, and the release handler
        /// resets it.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The pressed look is drawn before the action checks, so it shows even when no action
            // can run.
            this.Update();
            IUDVAction action = this.Core?.Action;
            // Without an executor, its core or a loaded project, the press changes nothing beyond
            // the visual.
            if (this.executor == null) return;
            IUDVExecutionCore core = this.executor.Core;
            if (core == null) return;
            if (core.UDVProject == null) return;
            // Special set-value actions are tested first, and an action that matches here never
            // reaches the plain set-value branch.
            if (action is IUDVSetValueSp sp)
            {
                switch (sp.E)
                {
                    case Enum_UDVSetValueSp.Alternative:
                        // Alternative inverts the value in Getter; Setter is not used.
                        if (sp is IUDVSetValueSp<bool> spb)
                        {
                            // The new value is the negation of the current one, so each press
                            // flips it, for example true to false.
                            spb.Getter.Value = !spb.Getter.Value;
                        }
                        break;
                    // Increase adds Getter's value into Setter. Only the listed numeric types are
                    // handled, and any other type does nothing. Short, ushort, int and uint wrap
                    // on overflow unless the build checks arithmetic.
                    case Enum_UDVSetValueSp.Increase:
                        if (sp is IUDVSetValueSp<short> sps)
                        {
                            sps.Setter.Value += sps.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<ushort> spus)
                        {
                            spus.Setter.Value += spus.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<int> spi)
                        {
                            spi.Setter.Value += spi.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<uint> spui)
                        {
                            spui.Setter.Value += spui.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<float> spf)
                        {
                            spf.Setter.Value += spf.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<double> spd)
                        {
                            spd.Setter.Value += spd.Getter.Value;
                        }
                        break;
                    // Decrease subtracts the same way. Unsigned types wrap below zero; for example,
                    // uint 0 minus 1 gives 4294967295.
                    case Enum_UDVSetValueSp.Decrease:
                        if (sp is IUDVSetValueSp<short> _sps)
                        {
                            _sps.Setter.Value -= _sps.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<ushort> _spus)
                        {
                            _spus.Setter.Value -= _spus.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<int> _spi)
                        {
                            _spi.Setter.Value -= _spi.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<uint> _spui)
                        {
                            _spui.Setter.Value -= _spui.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<float> _spf)
                        {
                            _spf.Setter.Value -= _spf.Getter.Value;
                        }
                        if (sp is IUDVSetValueSp<double> _spd)
                        {
                            _spd.Setter.Value -= _spd.Getter.Value;
                        }
                        break;
                    // The bool goes true on press, and OnMouseLeftButtonUp sets it back to false.
                    case Enum_UDVSetValueSp.PressOnReleaseOff:
                        if (sp is IUDVSetValueSp<bool> spm)
                        {
                            spm.Getter.Value = true;
                            // Capturing the mouse routes the release to this button even if the
                            // pointer has left it, so the release handler still sees the release.
                            this.CaptureMouse();
                        }
                        break;
                }
            }
            else if (action is IUDVSetValue spudsv)
            {
                // A plain set-value action copies Getter's value into Setter once per press.
                spudsv.Setter.Value = spudsv.Getter.Value;
            }
            
            return;
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // The capture taken for PressOnReleaseOff is released before Update, and Update then
            // sees the button up and draws the unpressed edge.
            if (this.IsMouseCaptured) this.ReleaseMouseCapture();
            this.Update();
            IUDVAction action = this.Core?.Action;
            // The release runs nothing without an executor, its core and a project; a
            // PressOnReleaseOff bool set on press then stays true.
            if (this.executor == null) return;
            IUDVExecutionCore executor = this.executor.Core;
            if (executor == null) return;
            IUDVProject project = executor.UDVProject;
            if (project == null) return;
            // Special actions run on release, unlike set-value actions, which run on press.
            if (action is IUDVActionSp actionsp)
            {
                switch (actionsp.E)
                {
                    case Enum_UDVActionSp.Exit:
                        // The project open in the editor stops through the editor command that leaves
                        // debugging; any other project's tab is removed and the project goes back to editing.
                        if (project == Common.App.MC.UDV)
                        {
                            Common.App.MC.Execute(Enum_MUICommand.UDV_ExitDebug);
                        }
                        else
                        {
                            Common.App.MW.MainTab.Item_Remove(executor);
                            project.Status = Enum_UDVProjectStatus.Editing;
                        }
                        break;
                    case Enum_UDVActionSp.Restart:
                        executor.Restart();
                        break;
                    case Enum_UDVActionSp.ShowScreen:
                        // ShowScreen and CloseAndShowScreen need a screen as their first argument;
                        // without one the action does nothing.
                        if(actionsp.Args.Count() < 1) break;
                        if (!(actionsp.Args[0] is IUDVScreen _screen1)) break;
                        executor.OpenScreen(_screen1);
                        break;
                    case Enum_UDVActionSp.CloseAndShowScreen:
                        if (actionsp.Args.Count() < 1) break;
                        if (!(actionsp.Args[0] is IUDVScreen _screen2)) break;
                        executor.CloseAndOpenScreen(_screen2);
                        break;
                    case Enum_UDVActionSp.CloseScreen:
                        executor.CloseScreen();
                        break;
                }
            }
            else if (action is IUDVSetValueSp actionssv)
            {
                // Only PressOnReleaseOff has release work; the other set-value kinds finished on
                // press.
                if (actionssv.E == Enum_UDVSetValueSp.PressOnReleaseOff)
                {
                    if (actionssv is IUDVSetValueSp<bool> spm)
                    {
                        spm.Getter.Value = false;
                    }
                }
            }
            return;
        }
    }
}
