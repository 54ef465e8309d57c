using Draverio.Common;
using Draverio.Common.Files;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.Mains.Startup
{
    /// <summary>
    /// Using for <see cref="StartupView"/> default UI, which is a list box with opened recent files.
    /// </summary>
    public partial class StartupRecentFileListView : UserControl
    {
        public StartupRecentFileListView()
        {
            btns = new List<StartupRecentFileButton>();
            InitializeComponent();
        }

        /// <summary>
        /// Syncs the button list with App.MC.Recents. It adds or removes buttons at the end until
        /// the counts match, then assigns the entries by index. This reuses existing buttons and
        /// keeps their Click subscription in step with the list.
        /// </summary>
        public void Update()
        {
            while (btns.Count() < App.MC.Recents.Count())
            {
                StartupRecentFileButton btn = new StartupRecentFileButton();
                btn.Click += OnButtonClick;
                btns.Add(btn);
                SP_List.Children.Add(btn);
            }
            // Buttons are removed from the end, and the Click handler is detached first, so a
            // removed button no longer reaches OnButtonClick.
            while (btns.Count() > App.MC.Recents.Count())
            {
                StartupRecentFileButton btn = btns.LastOrDefault();
                btn.Click -= OnButtonClick;
                btns.Remove(btn);
                SP_List.Children.Remove(btn);
            }
            // After the two loops the counts are equal, so btns[i] is always in range here.
            for (Int32 i = 0; i < App.MC.Recents.Count(); i++)
            {
                StartupRecentFileButton btn = btns[i];
                DatedFile file = App.MC.Recents[i];
                btn.File = file;
            }
        }

        public event StartupRecentFileClickEventHandler Opened;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The list is rebuilt each time the view turns from hidden to visible, so it shows the
            // recent files as they are at that moment.
            if (e.Property == IsVisibleProperty)
            {
                if (((Boolean)e.OldValue) == false
                    && ((Boolean)e.NewValue) == true)
                {
                    Update();
                }
            }
        }

        /// <summary>
        /// Raises Opened with the clicked button's file; the click is ignored if the sender is not
        /// a recent-file button or if it holds no file.
        /// </summary>
        private void OnButtonClick(Object sender, RoutedEventArgs e)
        {
            if (!(sender is StartupRecentFileButton))
                return;
            StartupRecentFileButton btn = (StartupRecentFileButton)sender;
            if (btn.File == null)
                return;
            if (Opened != null)
                Opened(this, new StartupRecentFileClickEventArgs(btn.File));
        }

        private List<StartupRecentFileButton> btns;
    }
}
