using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Dock;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// The find window (dock 8): a find text over the chosen range, with the case and whole word
    /// rules that every find format reads; the project's hits come back through the main
    /// window's UpdateFind, and choosing one opens it in its program.
    /// </summary>
    public partial class FindWindow : UserControl, IMDockContent
    {
        /// <summary>
        /// The case and whole word rules of every find; the find and the replace window show the
        /// same two.
        /// </summary>
        public static FindSetting GlobalSetting { get; } = new FindSetting();

        public static readonly ImageSource DockIcon;

        static FindWindow()
        {
            DockIcon = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Icon/Find.png"));
            DockIcon.Freeze();
        }

        private IList<FindResult> items = new List<FindResult>();

        public FindWindow()
        {
            InitializeComponent();
            UI_Range.ItemsSource = FindRange.List;
            UI_Range.SelectedIndex = 0;
            IvLang();
        }

        object IMDockContent.Header => Common.Properties.Resources.Window_Find;
        ImageSource IMDockContent.Icon => DockIcon;

        /// <summary>
        /// The hits shown; a new list replaces the old one and its count is shown below it.
        /// </summary>
        public IList<FindResult> Items
        {
            get { return items; }
            set
            {
                items = value ?? new List<FindResult>();
                UI_List.ItemsSource = items;
                TB_Message.Text = string.Format(Common.Properties.Resources.Format_FindSuccess_0Number, items.Count);
            }
        }

        public FindResult SelectedItem { get { return UI_List.SelectedItem as FindResult; } }

        public int SelectedIndex { get { return UI_List.SelectedIndex; } set { UI_List.SelectedIndex = value; } }

        public void FindTextSet(string text) { UI_FindText.Text = text; }

        public void FindTextSelectAll() { UI_FindText.Focus(); UI_FindText.SelectAll(); }

        public void IvLang()
        {
            BN_Find.Content = Common.Properties.Resources.FindWindow_Find;
            CB_IgnoreCase.Content = Common.Properties.Resources.IgnoreCase;
            CB_FullWord.Content = Common.Properties.Resources.FullWord;
            UI_Range.Items.Refresh();
        }

        /// <summary>
        /// Starts the project's find; its hits reach Items through the main window.
        /// </summary>
        public void Find()
        {
            if (App.MC.Pro == null) return;
            FindFormat format = FindResultList.CreateFormat(UI_FindText.Text);
            if (format == null)
            {
                TB_Message.Text = Common.Properties.Resources.Message_MakeSureFindTextValid;
                return;
            }
            FindTask task = new FindTask((FindRange)UI_Range.SelectedItem ?? FindRange.List[0], format);
            task.IsUpdateFind = true;
            TB_Message.Text = Common.Properties.Resources.Message_Finding;
            App.MC.Pro.Find(task);
        }

        public void Update(FuncBlockChangedEventArgs e)
        {
            var list = FindResultList.Update(items, e);
            if (list != null) Items = list;
        }

        public void UpdateAndCastRemoved()
        {
            var list = FindResultList.CastRemoved(items);
            if (list != null) Items = list;
        }

        private void BN_Find_Click(object sender, System.Windows.RoutedEventArgs e) { Find(); }

        private void UI_FindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter) { Find(); e.Handled = true; }
        }

        private void UI_List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FindResultList.Show(SelectedItem, Enum_LadSpotBoardCore.Find);
        }
    }
}
