/*
 * Shows one value object from the diagram as a text block placed on the parent canvas in grid
 * units. Setting Core, directly or through the IGXW3FbdObjectView interface, runs Update. Update
 * sizes and positions the control by multiplying the object's grid values by GXW3FbdView's static
 * unit sizes, then applies a scaled copy of the unit font to TL_Text and shows the object's text.
 * A null Core hides the control instead.
 */
using Draverio.Common;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3.FBDs.View
{
    /// <summary>
    /// GXW3FbdValueView.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3FbdValueView : UserControl, IGXW3FbdObjectView
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            (
                "Core",
                typeof(GXW3FbdValue),
                typeof(GXW3FbdValueView),
                new PropertyMetadata
                    (
                        default(GXW3FbdValue),
                        new PropertyChangedCallback(OnPropertyChanged_Core)
                    )
            );
        public GXW3FbdValueView()
        {
            InitializeComponent();
        }

        public GXW3FbdValue Core
        {
            set { SetValue(CoreProperty, value); }
            get { return (GXW3FbdValue)GetValue(CoreProperty); }
        }

        GXW3FbdObject IGXW3FbdObjectView.Core
        {
            // The "as" cast turns any object that is not a GXW3FbdValue into null, so such an
            // object hides the control instead of throwing; the parent's DetachView clears views
            // this way.
            set { Core = value as GXW3FbdValue; }
            get { return Core; }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is GXW3FbdValueView)
            {
                ((GXW3FbdValueView)d).OnCoreChanged(e);
            }
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public void Update()
        {
            var core = Core;
            // Returning early leaves the last size, position and text in place, and only the
            // visibility changes.
            if (core == null)
            {
                Visibility = Visibility.Hidden;
                return;
            }
            // FontSize is scaled on the object returned by Clone, not on the entry held in App.FS.
            var font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Normal].Clone();

            // With the default 20-pixel units, an object 3 wide at X = 2 gives a control 60 pixels
            // wide with its left edge at 40.
            Width = GXW3FbdView.UnitWidth * core.Width;
            Height = GXW3FbdView.UnitHeight * core.Height;
            Canvas.SetLeft(this, GXW3FbdView.UnitWidth * core.X);
            Canvas.SetTop(this, GXW3FbdView.UnitHeight * core.Y);
            font.FontSize *= GXW3FbdView.Scale;
            font.Apply(TL_Text);
            TL_Text.Text = core.Text;

            Visibility = Visibility.Visible;
        }
    }
}
