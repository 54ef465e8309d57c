/*
 * A WPF editor for a point: X and Y mirror Core.NewValue, and an edit to either writes a new
 * PointF back to Core and raises Submitted. When Core is assigned, ignore flags are set so that
 * loading its value is not treated as an edit. TX_X and TX_Y commit on Return and restore the
 * shown value on Escape. Core is exposed as the command through ICADSubmittedControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Draverio.Common.Maths.Geometries;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;

namespace Draverio.View.CAD.Tables
{
    /// <summary>
    /// CADPointBox.xaml 的交互逻辑
    /// </summary>
    public partial class CADPointBox : UserControl, ICADSubmittedControl
    {
        /// <summary>
        /// These are true only while OnCoreChanged copies Core's value into X and Y.
        /// </summary>
        private bool _ignore_xchanged;
        private bool _ignore_ychanged;

        public CADPointBox() : base()
        {
            InitializeComponent();
        }

        public ICADChangeProperty<PointF> Core
        {
            get { return (ICADChangeProperty<PointF>)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ICADChangeProperty<PointF>), typeof(CADPointBox), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADPointBox)
            {
                ((CADPointBox)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// With a null Core, X and Y keep their previous values.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                this._ignore_xchanged = true;
                this._ignore_ychanged = true;
                this.X = Core.NewValue.X;
                this.Y = Core.NewValue.Y;
                this._ignore_xchanged = false;
                this._ignore_ychanged = false;
            }
        }

        ICADCommand ICADSubmittedControl.Command
        {
            get { return this.Core; }
        }

        public float X
        {
            get { return (float)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }
        public static readonly DependencyProperty XProperty =
            DependencyProperty.Register("X", typeof(float), typeof(CADPointBox), new PropertyMetadata(0.0F, OnPropertyChanged_X));
        private static void OnPropertyChanged_X(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADPointBox)
            {
                ((CADPointBox)d).OnXChanged(e);
            }
        }
        /// <summary>
        /// The point is built from the new X and the current Y, and only when X differs from the
        /// stored one. With NewValue at (1,2) and X set to 5, NewValue becomes (5,2) and Submitted
        /// is raised once.
        /// </summary>
        protected virtual void OnXChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_ignore_xchanged == false)
            {
                if (Core != null)
                {
                    if (Core.NewValue.X != X)
                    {
                        Core.NewValue = new PointF(X, Y);
                        this.Submitted?.Invoke(this, new RoutedEventArgs());
                    }
                }
            }
        }

        public float Y
        {
            get { return (float)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }
        public static readonly DependencyProperty YProperty =
            DependencyProperty.Register("Y", typeof(float), typeof(CADPointBox), new PropertyMetadata(0.0F, OnPropertyChanged_Y));
        private static void OnPropertyChanged_Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADPointBox)
            {
                ((CADPointBox)d).OnYChanged(e);
            }
        }
        /// <summary>
        /// Mirrors OnXChanged: setting Y to 7 on (5,2) stores (5,7) and raises Submitted.
        /// </summary>
        protected virtual void OnYChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_ignore_ychanged == false)
            {
                if (Core != null)
                {
                    if (Core.NewValue.Y != Y)
                    {
                        Core.NewValue = new PointF(X, Y);
                        this.Submitted?.Invoke(this, new RoutedEventArgs());
                    }
                }
            }
        }

        public event RoutedEventHandler Submitted;

        /// <summary>
        /// Text that float.TryParse rejects, using the current culture, leaves Y unchanged and the
        /// typed text in place. Escape rewrites the box from Y's ToString.
        /// </summary>
        private void TX_Y_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                float vy = 0;
                if (float.TryParse(this.TX_Y.Text, out vy))
                {
                    this.Y = vy;
                }
            }
            else if (e.Key == Key.Escape)
            {
                this.TX_Y.Text = Y.ToString();
            }
        }

        /// <summary>
        /// Return sets X only when the text parses. Escape replaces any typed text with X's
        /// ToString.
        /// </summary>
        private void TX_X_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                float vx = 0;
                if (float.TryParse(this.TX_X.Text, out vx))
                {
                    this.X = vx;
                }
            }
            else if (e.Key == Key.Escape)
            {
                this.TX_X.Text = X.ToString();
            }
        }
    }
}
