/*
 * Provides a dockable WPF panel that shows a help tree and a second tree of search results.
 * Assigning Tree or FindTree clears the matching tree control and lets the root item fill it. Find
 * starts a background task that counts every node, then copies the tree while counting occurrences
 * of the search word in each node's file, keeping only branches with hits. The result is published
 * through the dispatcher, and the first hit may be opened in the main tab. While the panel is
 * visible, a 20 ms timer reads the shared counters findingitemfinished and findingitemcount to
 * drive ProgressValue.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Dock;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Draverio.Common.Collection;
using Draverio.Common.Mains.HelpTrees;

namespace Draverio.View.Mains.HelpTrees
{
    /// <summary>
    /// HelpTree.xaml 的交互逻辑
    /// </summary>
    public partial class HelpTree : UserControl, IMDockContent, INotifyPropertyChanged
    {
        public static ImageSource DockIcon;

        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree", typeof(IHelpTreeItem), typeof(HelpTree), new PropertyMetadata(null, OnPropertyChanged_Tree));
        public static readonly DependencyProperty FindTreeProperty = DependencyProperty.Register(
            "FindTree", typeof(IHelpTreeItem), typeof(HelpTree), new PropertyMetadata(null, OnPropertyChanged_FindTree));
        public static readonly DependencyProperty IsFindingProperty = DependencyProperty.Register(
            "IsFinding", typeof(bool), typeof(HelpTree), new PropertyMetadata(false, OnPropertyChanged_IsFinding));
        public static readonly DependencyProperty IsFoundProperty = DependencyProperty.Register(
            "IsFound", typeof(bool), typeof(HelpTree), new PropertyMetadata(false, OnPropertyChanged_IsFound));
        public static readonly DependencyProperty FindTextProperty = DependencyProperty.Register(
            "FindText", typeof(string), typeof(HelpTree), new PropertyMetadata(string.Empty, OnPropertyChanged_FindText));
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register(
            "ProgressValue", typeof(double), typeof(HelpTree), new PropertyMetadata(0.0, OnPropertyChanged_ProgressValue));

        static HelpTree()
        {
            // The icon is loaded once for all instances; Freeze makes the image read-only so it
            // can be shared across threads.
            DockIcon = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/ProjTree.png")));
            DockIcon.Freeze();
        }
        public HelpTree()
        {
            InitializeComponent();
            KeyboardExtension.FocusBinding(this, UI_Tree);
        }

        public IHelpTreeItem Tree
        {
            get => (IHelpTreeItem)GetValue(TreeProperty);
            set => SetValue(TreeProperty, value);
        }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpTree tr)
                tr.OnTreeChanged(e);
        }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The control is cleared and rebuilt from the new root between setting IsFreeze and
            // clearing it; a null Tree leaves the control empty.
            UI_Tree.IsFreeze = true;
            UI_Tree.Core.Clear();
            Tree?.Setup(UI_Tree.Core);
            UI_Tree.IsFreeze = false;
        }
        public IHelpTreeItem FindTree
        {
            get => (IHelpTreeItem)GetValue(FindTreeProperty);
            set => SetValue(FindTreeProperty, value);
        }
        private static void OnPropertyChanged_FindTree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpTree tr)
                tr.OnFindTreeChanged(e);
        }
        protected virtual void OnFindTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same rebuild as for Tree, applied to the search-result control.
            UI_FindTree.IsFreeze = true;
            UI_FindTree.Core.Clear();
            FindTree?.Setup(UI_FindTree.Core);
            UI_FindTree.IsFreeze = false;
        }
        public bool IsFinding
        {
            get => (bool)GetValue(IsFindingProperty);
            set => SetValue(IsFindingProperty, value);
        }
        private static void OnPropertyChanged_IsFinding(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpTree tr)
                tr.OnIsFindingChanged(e);
        }
        /// <summary>
        /// Change hooks for IsFinding, IsFound, FindText and ProgressValue do nothing here;
        /// subclasses may override them.
        /// </summary>
        protected virtual void OnIsFindingChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public bool IsFound
        {
            get => (bool)GetValue(IsFoundProperty);
            set => SetValue(IsFoundProperty, value);
        }
        private static void OnPropertyChanged_IsFound(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpTree tr)
                tr.OnIsFoundChanged(e);
        }
        protected virtual void OnIsFoundChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public string FindText
        {
            get => (string)GetValue(FindTextProperty);
            set => SetValue(FindTextProperty, value);
        }
        private static void OnPropertyChanged_FindText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpTree tr)
                tr.OnFindTextChanged(e);
        }
        protected virtual void OnFindTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }
        private static void OnPropertyChanged_ProgressValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpTree tr)
                tr.OnProgressValueChanged(e);
        }
        protected virtual void OnProgressValueChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        object IMDockContent.Header => Common.Properties.Resources.Window_HelpTree;
        ImageSource IMDockContent.Icon => DockIcon;
        /// <summary>
        /// Builds an eight-entry brush list in a fixed order: entry 0 is null, entry 1 is the tree
        /// font's foreground, and the rest are ProjTree and ProjTree_Selected colour states.
        /// Missing colour entries become null through the null-conditional access.
        /// </summary>
        public void ApplyConfig()
        {
            FontUnit FU = App.FS[Enum_FontUsage.TreeView, Enum_FontStatus.Normal];
            List<Brush> tempList = new List<Brush>();
            tempList.Add(null);
            tempList.Add(FU.Foreground);
            tempList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Gradient0]?.Brush);
            tempList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.MouseDown]?.Brush);
            tempList.Add(App.RS[Enum_ColorUsage.ProjTree_Selected, Enum_ColorStatus.Gradient0]?.Brush);
            tempList.Add(App.RS[Enum_ColorUsage.ProjTree_Selected, Enum_ColorStatus.MouseDown]?.Brush);
            tempList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.MouseOver]?.Brush);
            tempList.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.MouseDown]?.Brush);

            UI_Tree.Background = App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Background]?.Brush;
            UI_Tree.FontSize = FU.FontSize;
            UI_Tree.FontFamily = FU.Family;
            UI_Tree.FontStyle = FU.Style;
            UI_Tree.FontStretch = FU.Stretch;
            UI_Tree.FontWeight = FU.Weight;

            // The list is passed by position, so reordering the Add calls above changes which
            // brush each slot of the control receives.
            UI_Tree.BrushList = tempList;
            UI_Tree.InvalidateVisual();
        }
        public void NoticeThemeChanged()
        {
            UI_Tree.InvalidateRouteIcons();
        }
        public void IvLang()
        {
            // Raises "Header" so that bindings re-read the localized dock header.
            IvProp("Header");
        }

        public void Find()
        {
            // A second request while a search runs, or an empty search text, is ignored.
            if (IsFinding) return;
            if (string.IsNullOrEmpty(FindText)) return;
            IsFinding = true;

            HelpTreeItem OldTree = Tree as HelpTreeItem;
            // IsFinding was already raised, so it must be cleared again when Tree is not a
            // HelpTreeItem.
            if (OldTree == null)
            {
                IsFinding = false;
                return;
            }
            // The result root has no source item and copies IsFloating from the searched root. The
            // counters are reset so the progress timer starts from 0.
            findingtree = new HelpTreeItem(null) { IsFloating = OldTree.IsFloating };
            findingword = FindText;
            findingitemcount = 0;
            findingitemfinished = 0;

            Task.Factory.StartNew(() =>
            {
                // Counting runs first so that findingitemcount holds the full total before FindIn
                // starts increasing findingitemfinished.
                FindStatics(OldTree);
                FindIn(OldTree, findingtree);

                // FindTree, IsFound and IsFinding are dependency properties, so they are set on
                // the UI thread through the dispatcher.
                Dispatcher.Invoke(() =>
                {
                    // Follows the first-child chain to the deepest node; for root → A → B this
                    // picks B. With no hits the root itself is picked.
                    HelpTreeItem firstitem = findingtree;
                    while (firstitem.Children.Count() > 0)
                    {
                        firstitem = firstitem.Children[0];
                    }
                    // The first hit is opened in the main tab only when it has a file name and the
                    // result tree is not floating.
                    if (!string.IsNullOrEmpty(firstitem.Filename) && !findingtree.IsFloating)
                    {
                        App.MW.MainTab.Help_FindStart(firstitem.Filename, FindText);
                    }

                    FindTree = findingtree;
                    IsFound = true;
                    IsFinding = false;
                    // Clearing findingtree stops the timer from updating ProgressValue.
                    findingtree = null;

                });

            });
        }
        protected void FindStatics(HelpTreeItem oldtree)
        {
            // Counts this node and all its descendants; a root with two leaf children adds 3.
            findingitemcount += 1;
            foreach (HelpTreeItem tree in oldtree.Children)
                FindStatics(tree);
        }
        /// <summary>
        /// Copies oldtree into newtree, counts matches in the node's own file, then recurses into
        /// the children. It returns the node's total hits, its own plus those of the kept children.
        /// </summary>
        protected int FindIn(HelpTreeItem oldtree, HelpTreeItem newtree)
        {
            int hitcount = 0;

            newtree.Load(oldtree);
            try
            {
                if (!string.IsNullOrEmpty(oldtree.Filename))
                    using (StreamReader reader = new StreamReader(oldtree.Filename))
                    {
                        string code = reader.ReadToEnd();
                        // Each search restarts one character after the previous match, so
                        // overlapping matches count: "aa" occurs twice in "aaa".
                        for (int id = -1; (id = code.IndexOf(findingword, id + 1)) >= 0;) hitcount += 1;
                    }
            }
            catch (Exception)
            {
            }
            // Increased once per node after its own file is read, so it reaches findingitemcount
            // when the walk ends.
            findingitemfinished += 1;
            foreach (HelpTreeItem childold in oldtree.Children)
            {
                HelpTreeItem childnew = new HelpTreeItem(childold) { IsFloating = childold.IsFloating };
                int result = FindIn(childold, childnew);
                // Children whose whole subtree has no hits are dropped. For example, own hits 2
                // plus children with 3 and 0 hits gives 5, and only the first child is kept.
                if (result != 0)
                {
                    hitcount += result;
                    newtree.Children.Add(childnew);
                }
            }
            // The result node records the hit total of its subtree.
            newtree.HitCount = hitcount;
            return hitcount;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The timer exists only while the control is visible and is null otherwise.
        /// </summary>
        private DispatcherTimer findingscantimer;
        /// <summary>
        /// These fields are written by the search task and read by the timer tick and the
        /// dispatcher callback.
        /// </summary>
        private HelpTreeItem findingtree;
        private int findingitemcount;
        private int findingitemfinished;
        private string findingword;
        /// <summary>
        /// Creates the progress timer on each hidden-to-visible change and disposes it on each
        /// visible-to-hidden change, so polling runs only while the panel is shown.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    findingscantimer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    findingscantimer.Interval = TimeSpan.FromMilliseconds(20);
                    findingscantimer.Tick += FindingScanTimer_Tick;
                    findingscantimer.Start();
                }
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    findingscantimer.Tick -= FindingScanTimer_Tick;
                    App.MW.DisposeDispatcherTimer(findingscantimer);
                    findingscantimer = null;
                }
            }
        }

        private void FindingScanTimer_Tick(object sender, EventArgs e)
        {
            if (findingtree == null) return;
            // A zero total would make the division below give NaN, so progress is shown as 0.
            if (findingitemcount == 0)
            {
                ProgressValue = 0;
                return;
            }
            // Gives a percentage; 3 of 12 nodes finished gives 25.
            ProgressValue = findingitemfinished * 100.0 / findingitemcount;
        }
        private void UI_SearchText_FindRequest(object sender, FindRequestEventArgs e)
        {
            // A request from the search box sets FindText first, because Find reads the text from
            // that property.
            FindText = e.Text;
            Find();
        }
    }
}
