/*
 * A button for one recent-file entry: its File dependency property holds the entry, and each
 * change sets the tooltip to that file's Filename, or clears it when File is null.
 */
using Draverio.Common.Files;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.View.Mains.Startup
{
    /// <summary>
    /// using for <see cref="StartupRecentFileListView"/>
    /// </summary>
    public partial class StartupRecentFileButton : Button
    {
        //  ---- Limited data.
        public DatedFile File
        {
            get { return (DatedFile)GetValue(FileProperty); }
            set { SetValue(FileProperty, value); }
        }
        public static readonly DependencyProperty FileProperty = DependencyProperty.Register(
            nameof(File), typeof(DatedFile), typeof(StartupRecentFileButton),
            new PropertyMetadata(null, OnPropertyChanged_File));
        static void OnPropertyChanged_File(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StartupRecentFileButton)
                ((StartupRecentFileButton)d).OnFileChanged(e);
        }
        protected virtual void OnFileChanged(DependencyPropertyChangedEventArgs e)
        {
            this.ToolTip = (File == null) ? null : File.Filename;
        }

        public StartupRecentFileButton()
        {
            InitializeComponent();
        }
    }
}
