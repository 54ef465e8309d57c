/*
 * Hosts a structured-text editor control and passes view settings and commands through to it. The
 * constructor ties the editor's monitor flag to the main window, Scale pushes each new value into
 * the editor, and the code-control methods delegate directly. For monitoring, visible elements are
 * read from the editor on the UI thread, and change notices make an element's parent redraw on its
 * own dispatcher. Focus and mouse presses register this view as the active item.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.View.Programs.STs
{
    using Draverio.Common.Collection;
    using Draverio.Common.Mains.Monitor;

    /// <summary>STBIndepView.xaml に対する相互作用ロジック</summary>
    public partial class STBIndepView
        : UserControl
        , ISTBIndepView
        , IMonitorViewport
    {
        public STBIndepView()
        {
            InitializeComponent();
            // One-way means the editor follows App.MW.IsMonitor, but a change inside the editor
            // never writes back to the main window.
            BindingOperations.SetBinding(UI_Editor, StEditor.IsMonitorProperty, new Binding("IsMonitor")
            {
                Source = App.MW,
                Mode = BindingMode.OneWay,
            });
        }

        #region IMonitorViewport

        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                // Because this is an iterator, the dispatcher call only runs once enumeration
                // starts, not when the property is read.
                foreach (var obj in GetMonitorViewportElements())
                    yield return obj;
            }
        }

        /// <summary>
        /// Copies the editor's elements into an array on the UI thread, so callers enumerate a
        /// snapshot; a null list gives an empty array.
        /// </summary>
        protected IEnumerable<IMonitorViewportElement> GetMonitorViewportElements() => this.Dispatcher.Invoke(
            () => UI_Editor.Visibles?.ToArray() ?? new IMonitorViewportElement[0]);

        public void NoticeChange(IMonitorViewportElement vs)
        {
            try
            {
                // Only StMonitorViewportElement notices are acted on; other types, or a null
                // parent or dispatcher, do nothing, and exceptions from the update are caught and
                // ignored.
                if (vs is StMonitorViewportElement obj)
                    obj.Parent?.Dispatcher?.Invoke(obj.Parent.Update);
            }
            catch (Exception) { }
        }

        #endregion

        #region PROPERTIES

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(ISTB), typeof(STBIndepView),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public ISTB Core
        {
            get => (ISTB)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is STBIndepView sv)
                sv.OnCorePropertyChanged(e);
        }
        /// <summary>
        /// Hook for derived views; this class does nothing when Core changes.
        /// </summary>
        protected virtual void OnCorePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Defaults to 1.0; the editor only receives values set later, since the default does not
        /// raise the change callback.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(
            "Scale", typeof(double), typeof(STBIndepView),
            new PropertyMetadata(1.0, OnPropertyChanged_Scale));
        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }
        private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is STBIndepView sv)
                sv.OnScaleChanged(e);
        }
        protected void OnScaleChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Editor.Scale = Scale;
        }

        #endregion

        #region CODE CONTROL

        public void CodeBack()
        {
            UI_Editor.CodeBack();
        }

        public void CodeReload()
        {
            UI_Editor.CodeReload();
        }

        public void SetOffset(int offset)
        {
            // A count of 0 is passed when none is given.
            SetOffset(offset, 0);
        }

        public void SetOffset(int offset, int count)
        {
            UI_Editor.SetOffset(offset, count);
        }

        #endregion

        #region GOT FOCUS

        protected override void OnPreviewGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);

            // Focus only claims the active slot when it is empty, so it never replaces another
            // active view.
            if (App.STBV.ActivedItem == null)
                App.STBV.ActivedItem = this;
        }

        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // A mouse press always makes this view active.
            App.STBV.ActivedItem = this;
        }

        #endregion
    }
}
