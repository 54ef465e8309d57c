/*
 * The startup page. It sets up three action tiles, New, Open and Upload, and turns each tile's
 * click into a Click event that carries the matching action. Opened events from the recent-file
 * list are passed on as its own Opened event. ApplyConfig takes its colors from App.RS, and IvLang
 * makes each tile reload its texts.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.UI.Colors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.View.Mains.Startup
{
    public partial class StartupView : UserControl
    {
        public StartupView()
        {
            InitializeComponent();
            // Each tile's E decides its icon and texts. The tiles apply the value once their
            // template is ready.
            UI_0.E = Enum_StartupGroupBox.New;
            UI_1.E = Enum_StartupGroupBox.Open;
            UI_2.E = Enum_StartupGroupBox.Upload;
            VerticalAlignment = System.Windows.VerticalAlignment.Center;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
        }

        public void ApplyConfig()
        {
            // Both colors are looked up for the main page usage. If a lookup returns null, the
            // matching brush is cleared.
            ColorUnit cu = App.RS[Enum_ColorUsage.MainPage, Enum_ColorStatus.Normal];
            Background = (cu == null) ? null : cu.Brush;
            cu = App.RS[Enum_ColorUsage.MainPage, Enum_ColorStatus.Foreground];
            Foreground = (cu == null) ? null : cu.Brush;
        }

        public event StartupClickEventHandler Click;

        public event StartupRecentFileClickEventHandler Opened;

        /// <summary>
        /// Each tile handler ignores the sender and reports a fixed action, so it must stay wired
        /// to its own tile.
        /// </summary>
        private void UI_0_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
                Click(this, new StartupClickEventArgs(Enum_StartupGroupBox.New));
        }
        private void UI_1_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
                Click(this, new StartupClickEventArgs(Enum_StartupGroupBox.Open));
        }
        private void UI_2_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
                Click(this, new StartupClickEventArgs(Enum_StartupGroupBox.Upload));
        }

        /// <summary>
        /// Passes on the list's event args unchanged, with this view set as the sender.
        /// </summary>
        private void StartupRecentFileListView_Opened(object sender, StartupRecentFileClickEventArgs e)
        {
            if (Opened != null)
                Opened(this, e);
        }

        public void IvLang()
        {
            UI_0.IvLangChanged();
            UI_1.IvLangChanged();
            UI_2.IvLangChanged();
        }
    }
}
