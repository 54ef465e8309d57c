using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Dock;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// The replace window (dock 9): finds like the find window, then replaces the chosen hit
    /// (a double click, or the Replace button), every hit, or, as a batch, every hit in the range
    /// without listing them first.
    /// </summary>
    public partial class ReplaceWindow : UserControl, IMDockContent
    {
        public static readonly ImageSource DockIcon;

        static ReplaceWindow()
        {
            DockIcon = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Icon/Replace.png"));
            DockIcon.Freeze();
        }

        private IList<FindResult> items = new List<FindResult>();

        public ReplaceWindow()
        {
            InitializeComponent();
            UI_Range.ItemsSource = FindRange.List;
            UI_Range.SelectedIndex = 0;
            IvLang();
        }

        object IMDockContent.Header => Common.Properties.Resources.Window_Replace;
        ImageSource IMDockContent.Icon => DockIcon;

        /// <summary>
        /// The hits that can be replaced; the count is shown below the list.
        /// </summary>
        public IList<FindResult> Items
        {
            get { return items; }
            set
            {
                items = value ?? new List<FindResult>();
                UI_List.ItemsSource = items;
                TB_Message.Text = Common.Properties.Resources.ReplaceWindow_Number_Of_Replacements + items.Count;
            }
        }

        public FindResult SelectedItem { get { return UI_List.SelectedItem as FindResult; } }

        public int SelectedIndex { get { return UI_List.SelectedIndex; } set { UI_List.SelectedIndex = value; } }

        private FindRange Range { get { return (FindRange)UI_Range.SelectedItem ?? FindRange.List[0]; } }

        public void FindTextSet(string text) { UI_FindText.Text = text; }

        public void FindTextSelectAll() { UI_FindText.Focus(); UI_FindText.SelectAll(); }

        public void IvLang()
        {
            TB_FindContent.Text = Common.Properties.Resources.ReplaceWindow_Find_Content;
            TB_ReplaceContent.Text = Common.Properties.Resources.ReplaceWindow_Replace_Content;
            BN_Find.Content = Common.Properties.Resources.ReplaceWindow_Find;
            BN_Replace.Content = Common.Properties.Resources.ReplaceWindow_Replace;
            BN_BatchReplace.Content = Common.Properties.Resources.ReplaceWindow_Batch_Replace;
            CB_IgnoreCase.Content = Common.Properties.Resources.IgnoreCase;
            CB_FullWord.Content = Common.Properties.Resources.FullWord;
            UI_List.ToolTip = Common.Properties.Resources.ReplaceWindow_ReplaceItemByMouse;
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
            FindTask task = new FindTask(Range, format);
            task.IsUpdateReplace = true;
            TB_Message.Text = Common.Properties.Resources.Message_Finding;
            App.MC.Pro.Find(task);
        }

        /// <summary>
        /// Replaces the given hits by the replace text (read in the hits' own find format) and
        /// takes them off the list.
        /// </summary>
        private void Replace(IList<FindResult> results)
        {
            if (App.MC.Pro == null || results.Count == 0) return;
            var find = results[0].Format;
            var replace = new FindFormat(find.E, UI_ReplaceText.Text ?? string.Empty);
            var task = new ReplaceTask(Range, find, replace);
            task.ReplaceItems.AddRange(results);
            Replace(task);
            Items = items.Except(results).ToList();
        }

        /// <summary>
        /// Runs a replace task made elsewhere (a batch find hands its hits here).
        /// </summary>
        public void Replace(ReplaceTask task)
        {
            if (App.MC.Pro == null || task == null || task.Count == 0) return;
            App.MC.Pro.Replace(task);
        }

        public void ReplaceSelection()
        {
            if (SelectedItem != null) Replace(new List<FindResult>() { SelectedItem });
        }

        public void ReplaceAll()
        {
            Replace(items.ToList());
        }

        /// <summary>
        /// The batch replace: the project replaces every hit of the find text over the range at
        /// once, without listing them first; the replaced hits come back to the list.
        /// </summary>
        public void BatchReplace()
        {
            if (App.MC.Pro == null) return;
            FindFormat find = FindResultList.CreateFormat(UI_FindText.Text);
            if (find == null)
            {
                TB_Message.Text = Common.Properties.Resources.Message_MakeSureFindTextValid;
                return;
            }
            var replace = new FindFormat(find.E, UI_ReplaceText.Text ?? string.Empty);
            App.MC.Pro.Batch_Replace(new BatchReplaceTask(Range, new List<FindFormat>() { find }, new List<FindFormat>() { replace }, 1));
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

        private void BN_Replace_Click(object sender, System.Windows.RoutedEventArgs e) { ReplaceSelection(); }

        private void BN_BatchReplace_Click(object sender, System.Windows.RoutedEventArgs e) { BatchReplace(); }

        private void UI_FindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter) { Find(); e.Handled = true; }
        }

        private void UI_List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FindResultList.Show(SelectedItem, Enum_LadSpotBoardCore.Replace);
        }

        private void UI_List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ReplaceSelection();
        }
    }
}
