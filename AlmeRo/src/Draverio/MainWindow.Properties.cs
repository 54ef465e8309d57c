/*
 * Connects the main window to Win32 message handling and to callbacks from the project core. Once
 * the window has a native handle, kn hooks WinProc into its HwndSource. The IMainWindow members
 * let code that holds only the interface reach the window's dispatcher and size, end the project's
 * load or translator progress, and ask for the project tree, find and replace results, element
 * tables and CodeSys trees to be redrawn. Each refresh forwards to one of the window's controls
 * and ignores input it cannot use, such as a null ladder or a progress of another kind. The rest
 * registers the window's dependency properties, each with a default and a change callback.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Collection;
using Draverio.Common.Compares;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Simulate;
using Draverio.Common.UDVs;
using Draverio.Common.UI;
using Draverio.Common.UI.Commands;
using Draverio.Common.UI.Windows;
using RoutedEventArgs = System.Windows.RoutedEventArgs;
using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Extensions.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.UDVs;
using System.Windows.Threading;
using System.Windows.Markup;

/// <summary>
/// MainWindow to Combine all controls
/// </summary>
namespace Draverio
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        #region source initialized

        /// <summary>
        /// Its signature fits an EventArgs handler such as SourceInitialized; the lookup finds a
        /// source only after the window's native handle has been created.
        /// </summary>
        private void kn(object sender, EventArgs e)
        {
            // load
            System.Windows.Interop.HwndSource ksource = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            // Without a source there is nothing to hook, so this call does nothing and WinProc is
            // not attached by it.
            if (ksource != null)
            {
                System.Windows.Interop.HwndTarget khwndtarget = ksource.CompositionTarget;

                // AddHook sends each message for the window through WinProc before WPF handles it;
                // WinProc can set its handled flag to stop a message there.
                ksource.AddHook(new System.Windows.Interop.HwndSourceHook(WinProc));

                // Default lets WPF render with hardware when the machine supports it and fall back
                // to software otherwise; setting it here replaces any earlier render mode chosen
                // for this window.
                khwndtarget.RenderMode = System.Windows.Interop.RenderMode.Default;
            }
        }

        #endregion

        #region 属性

        #region Static

        /// <summary>
        /// 下部文字的最多存储量
        /// </summary>
        private static int UnderlineCapacity = 50;

        #endregion

        #endregion

        #region 财产

        /// <summary>
        /// Being static, one set is shared by every MainWindow instance and outlives each of them;
        /// as a HashSet it holds a timer only once, however often that timer is added.
        /// </summary>
        private static HashSet<DispatcherTimer> TimerResources = new HashSet<DispatcherTimer>();

        #endregion

        #region IMainWindow

        /// <summary>
        /// dispatcher
        /// </summary>
        Dispatcher IMainWindow.Dispatcher
        {
            get
            {
                // The explicit implementation gives code that holds only an IMainWindow the
                // window's own WPF dispatcher, the one its controls must be used from.
                return base.Dispatcher;
            }
        }
        /// <summary>
        /// actual width
        /// </summary>
        double IMainWindow.ActualWidth
        {
            get
            {
                // The laid-out width in device-independent units; it reads 0 until the window has
                // been measured and arranged.
                return base.ActualWidth;
            }
        }
        /// <summary>
        /// actual height
        /// </summary>
        double IMainWindow.ActualHeight
        {
            get
            {
                // As with the width: the rendered height, 0 before the first layout pass.
                return base.ActualHeight;
            }
        }

        /// <summary>
        /// The progress bar the program's sync tasks reset and hide when a translation ends.
        /// </summary>
        public MProgressBar Pp { get; } = new MProgressBar() { Visibility = Visibility.Hidden };

        /// <summary>
        /// Releases the load or translator lock once the sync task that ran under it ends: while
        /// that progress is still the project's, it is ended, which raises ProgEnd.
        /// </summary>
        public void SyncLock(IProjectProgress progress)
        {
            // With no application controller or no open project, pro is null and the call ends
            // nothing.
            var pro = Common.App.MC?.Pro;
            // The comparison with the project's current progress means a call for a progress that
            // has already been replaced leaves the newer one running; other kinds, such as find or
            // replace progress, are not ended here even when current.
            if (pro != null && pro.Progress == progress
                && (progress is Core.Progresses.LoadProgress || progress is Core.Progresses.TranslatorProgress))
                pro.EndProgress();
        }

        public void RefreshTreeView()
        {
            // The folders' passwords are kept through the rebuild, as ResetProjTree(true) keeps them.
            projtree.SaveFolders();
            // Order matters: folder state is captured before Reset rebuilds the tree and put back
            // afterwards; swapping the steps would not carry that state over the rebuild.
            projtree.Reset();
            projtree.RestoreFolders();
        }

        public void RefreshFindResults(IProjectProgress progress)
        {
            // The as-cast yields null for null or for any other progress type, and ?. then skips
            // reading Task; a FindProgress whose Task is null is ignored as well.
            var task = (progress as Draverio.Core.Progresses.FindProgress)?.Task;
            if (task != null)
            {
                // UpdateFind receives the task itself, so the shown results are whatever the task
                // holds at this call.
                UpdateFind(task);
            }
        }

        public void RefreshReplaceResults(IProjectProgress progress)
        {
            // Same pattern as the find case: only a ReplaceProgress with a non-null Task updates
            // the replace results.
            var task = (progress as Draverio.Core.Progresses.ReplaceProgress)?.Task;
            if (task != null)
            {
                UpdateReplace(task);
            }
        }

        /// <summary>
        /// A reloaded ladder gets its project tree node rebuilt.
        /// </summary>
        public void RefreshLogicMachineEdit(Draverio.Common.Programs.Ladders.ILad lad)
        {
            // A null ladder leaves the tree untouched; otherwise only that ladder is passed to
            // Reset, not the whole tree.
            if (lad != null)
            {
                projtree.Reset(lad);
            }
        }

        /// <summary>
        /// A removed ladder's tab is closed.
        /// </summary>
        public void RemoveLogicMachineEdit(Draverio.Common.Programs.Ladders.ILad lad)
        {
            // Null is ignored; the tab control is given the ladder rather than a tab and finds
            // from it what to close.
            if (lad != null)
            {
                maintab.Item_Remove(lad);
            }
        }

        /// <summary>
        /// The window shows no disassembly information, so there is nothing to refresh.
        /// </summary>
        public void RefreshDAInfoEdit()
        {
        }

        /// <summary>
        /// Labels were applied or collected: every element table shows them again.
        /// </summary>
        public void RefreshApplylabels()
        {
            // Every element tab is updated, not only the selected one, so none of them keeps
            // showing the old labels.
            foreach (var tab in GetAllValElemTabItems())
            {
                tab.Update();
            }
        }

        public void RefreshCreateUndefinedLabels()
        {
            // Creating undefined labels changes the same element tables, so it reuses the full
            // label refresh.
            RefreshApplylabels();
        }

        public void RefreshCodeSysLib()
        {
            // Library changes redraw the CodeSys library tree; the POU tree is handled separately
            // by RefreshCodeSys.
            UpdateCodeSysTree();
        }

        public void RefreshCodeSys()
        {
            // Unlike RefreshTreeView, this rebuild does not save and restore folder state around
            // Reset.
            poustree.Reset();
        }

        public void SetValElemTabItem(Draverio.Common.Mains.ValLists.ValElems.IValElemTabItem item)
        {
            // Setting SelectedItem makes the element tab control switch to the given tab.
            valelem.SelectedItem = item;
        }

        #endregion

        #region 依赖属性接口

        /// <summary>
        /// 主视图区域状态依赖属性
        /// </summary>
        public static readonly DependencyProperty MainViewStateProperty = DependencyProperty.Register("MainViewState", typeof(Enum_MainViewState), typeof(MainWindow),
            new PropertyMetadata(Enum_MainViewState.Ladder, OnPropertyChanged_MainViewState));
        /// <summary>
        /// 全程序组件依赖属性
        /// </summary>
        public static readonly DependencyProperty FullExecutedUDVProperty = DependencyProperty.Register("FullExecutedUDV", typeof(IUDVProject), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_FullExecutedUDV));
        /// <summary>
        /// 全程序扩展依赖属性
        /// </summary>
        public static readonly DependencyProperty FullExecutedEXTProperty = DependencyProperty.Register("FullExecutedEXT", typeof(IExtensionObject), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_FullExecutedEXT));

        /// <summary>
        /// 缩放依赖属性
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(MainWindow),
            new PropertyMetadata(1.0, OnPropertyChanged_Scale));
        /// <summary>
        /// 项目依赖属性
        /// </summary>
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register("Project", typeof(IProject), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_Project));
        /// <summary>
        /// CAD依赖属性
        /// </summary>
        public static readonly DependencyProperty CADProperty = DependencyProperty.Register("CAD", typeof(ICAD), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_CAD));
        /// <summary>
        /// UDV依赖属性
        /// </summary>
        public static readonly DependencyProperty UDVProperty = DependencyProperty.Register("UDV", typeof(IUDVProject), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_UDV));

        /// <summary>
        /// 下部窗口消失计时依赖属性
        /// </summary>
        public static readonly DependencyProperty UnderDelayProperty = DependencyProperty.Register("UnderDelay", typeof(int), typeof(MainWindow),
            new PropertyMetadata(10000, OnPropertyChanged_UnderDelay));
        /// <summary>
        /// 下部窗口消息依赖属性
        /// </summary>
        public static readonly DependencyProperty UnderlineMessageProperty = DependencyProperty.Register("UnderlineMessage", typeof(string), typeof(MainWindow),
            new PropertyMetadata(string.Empty, OnPropertyChanged_UnderlineMessage));
        /// <summary>
        /// 下部窗口坐标依赖属性
        /// </summary>
        public static readonly DependencyProperty LocationMessageProperty = DependencyProperty.Register("LocationMessage", typeof(string), typeof(MainWindow),
            new PropertyMetadata(string.Empty, OnPropertyChanged_LocationMessage));
        /// <summary>
        /// 下部窗口元件指代依赖属性
        /// </summary>
        public static readonly DependencyProperty ObjectMessageProperty = DependencyProperty.Register("ObjectMessage", typeof(string), typeof(MainWindow),
            new PropertyMetadata(string.Empty, OnPropertyChanged_ObjectMessage));

        /// <summary>
        /// Val-Box变量表依赖属性
        /// </summary>
        public static readonly DependencyProperty LadValBoxProperty = DependencyProperty.Register("LadValBox", typeof(MLadValBox), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_LadValBox));
        /// <summary>
        /// DataGrid表依赖属性
        /// </summary>
        public static readonly DependencyProperty DataGridProperty = DependencyProperty.Register("DataGrid", typeof(MDataGrid), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_DataGrid));

        /// <summary>
        /// 编辑模式依赖属性
        /// </summary>
        public static readonly DependencyProperty IsMonitorProperty = DependencyProperty.Register("IsMonitor", typeof(bool), typeof(MainWindow),
            new PropertyMetadata(false, OnPropertyChanged_IsMonitor));
        /// <summary>
        /// 模拟依赖属性
        /// </summary>
        public static readonly DependencyProperty IsSimulatingProperty = DependencyProperty.Register("IsSimulating", typeof(bool), typeof(MainWindow),
            new PropertyMetadata(false, OnPropertyChanged_IsSimulating));
        /// <summary>
        /// 一次性单执行依赖属性
        /// </summary>
        public static readonly DependencyProperty IsSingleUsedProperty = DependencyProperty.Register("IsSingleUsed", typeof(bool), typeof(MainWindow),
            new PropertyMetadata(false, OnPropertyChanged_IsSingleUsed));
        /// <summary>
        /// 是否缓慢更新ld依赖属性
        /// </summary>
        public static readonly DependencyProperty IsSlowerUpdateLadderProperty = DependencyProperty.Register("IsSlowerUpdateLadder", typeof(bool), typeof(MainWindow),
            new PropertyMetadata(false, OnPropertyChanged_IsSlowerUpdateLadder));

        /// <summary>
        /// Current Function Call依赖属性
        /// </summary>
        public static readonly DependencyProperty CfcCommandProperty = DependencyProperty.Register("CfcCommand", typeof(ICommand), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_CfcCommand));
        /// <summary>
        /// 命令器依赖属性
        /// </summary>
        public static readonly DependencyProperty CommandersProperty = DependencyProperty.Register("Commanders", typeof(ObservableCollection<IMCommander>), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_Commanders));
        /// <summary>
        /// 比较器依赖属性
        /// </summary>
        public static readonly DependencyProperty ComparerProperty = DependencyProperty.Register("Comparer", typeof(IProjectComparer), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_Comparer));

        /// <summary>
        /// 最大化情况的尺寸依赖属性
        /// </summary>
        public static readonly DependencyProperty MaximizeSizeProperty = DependencyProperty.Register("MaximizeSize", typeof(Size?), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_MaximizeSize));
        /// <summary>
        /// 最大化情况的左上点依赖属性
        /// </summary>
        public static readonly DependencyProperty MaximizeTopLeftFixedProperty = DependencyProperty.Register("MaximizeTopLeftFixed", typeof(Vector?), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_MaximizeTopLeftFixed));

        /// <summary>
        /// 扩展依赖属性
        /// </summary>
        public static readonly DependencyProperty ExtensionProperty = DependencyProperty.Register("Extension", typeof(IExtension), typeof(MainWindow),
            new PropertyMetadata(null, OnPropertyChanged_Extension));

        #endregion
    }
}
