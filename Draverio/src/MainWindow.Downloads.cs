/*
 * Declares the main window's static fields and its WPF dependency properties, and hooks native
 * window messages once the window handle exists. Each registration gives a default value and a
 * static callback, which WPF calls when that property's value changes. The three explicit
 * IMainWindow members pass the base Window's Dispatcher, ActualWidth and ActualHeight to code that
 * holds the window only through that interface. MainWindow_SourceInitialized runs after the native
 * handle is created, adds WinProc as a message hook and sets the render mode.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Collection;
using Draverio.Common.Compares;
using Draverio.Common.UDVs;
using Draverio.Common.UI;
using Draverio.Common.UI.Windows;
using Draverio.Extensions.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Draverio
{
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        /// <summary>
        /// Static and not readonly, so any code in the class can change this one value of 50 for
        /// every window.
        /// </summary>
        private static int UnderlineCapacity = 50;
        /// <summary>
        /// A set, so adding the same timer twice keeps one entry; being static, it keeps each timer
        /// it holds reachable until that timer is removed.
        /// </summary>
        private static HashSet<DispatcherTimer> TimerResources = new HashSet<DispatcherTimer>();

        /// <summary>
        /// Defaults to the enum's zero value, default(Enum_MainViewState).
        /// </summary>
        public static readonly DependencyProperty MainViewStateProperty = DependencyProperty.Register("MainViewState", typeof(Enum_MainViewState), typeof(MainWindow), new PropertyMetadata(default(Enum_MainViewState), OnPropertyChanged_MainViewState));
        public static readonly DependencyProperty FullExecutedUDVProperty = DependencyProperty.Register("FullExecutedUDV", typeof(IUDVProject), typeof(MainWindow), new PropertyMetadata((IUDVProject)null, OnPropertyChanged_FullExecutedUDV));
        public static readonly DependencyProperty FullExecutedEXTProperty = DependencyProperty.Register("FullExecutedEXT", typeof(IExtensionObject), typeof(MainWindow), new PropertyMetadata((IExtensionObject)null, OnPropertyChanged_FullExecutedEXT));
        /// <summary>
        /// Starts at 1.0, the unscaled value.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(MainWindow), new PropertyMetadata(1d, OnPropertyChanged_Scale));
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register("Project", typeof(IProject), typeof(MainWindow), new PropertyMetadata((IProject)null, OnPropertyChanged_Project));
        public static readonly DependencyProperty CADProperty = DependencyProperty.Register("CAD", typeof(ICAD), typeof(MainWindow), new PropertyMetadata((ICAD)null, OnPropertyChanged_CAD));
        public static readonly DependencyProperty UDVProperty = DependencyProperty.Register("UDV", typeof(IUDVProject), typeof(MainWindow), new PropertyMetadata((IUDVProject)null, OnPropertyChanged_UDV));
        /// <summary>
        /// Defaults to 10000.
        /// </summary>
        public static readonly DependencyProperty UnderDelayProperty = DependencyProperty.Register("UnderDelay", typeof(int), typeof(MainWindow), new PropertyMetadata(10000, OnPropertyChanged_UnderDelay));
        /// <summary>
        /// The three message properties start as empty strings rather than null, so bound text
        /// begins blank.
        /// </summary>
        public static readonly DependencyProperty UnderlineMessageProperty = DependencyProperty.Register("UnderlineMessage", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty, OnPropertyChanged_UnderlineMessage));
        public static readonly DependencyProperty LocationMessageProperty = DependencyProperty.Register("LocationMessage", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty, OnPropertyChanged_LocationMessage));
        public static readonly DependencyProperty ObjectMessageProperty = DependencyProperty.Register("ObjectMessage", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty, OnPropertyChanged_ObjectMessage));
        public static readonly DependencyProperty LadValBoxProperty = DependencyProperty.Register("LadValBox", typeof(MLadValBox), typeof(MainWindow), new PropertyMetadata((MLadValBox)null, OnPropertyChanged_LadValBox));
        public static readonly DependencyProperty DataGridProperty = DependencyProperty.Register("DataGrid", typeof(MDataGrid), typeof(MainWindow), new PropertyMetadata((MDataGrid)null, OnPropertyChanged_DataGrid));
        /// <summary>
        /// The four flag properties below start as false.
        /// </summary>
        public static readonly DependencyProperty IsMonitorProperty = DependencyProperty.Register("IsMonitor", typeof(bool), typeof(MainWindow), new PropertyMetadata(false, OnPropertyChanged_IsMonitor));
        public static readonly DependencyProperty IsSimulatingProperty = DependencyProperty.Register("IsSimulating", typeof(bool), typeof(MainWindow), new PropertyMetadata(false, OnPropertyChanged_IsSimulating));
        public static readonly DependencyProperty IsSingleUsedProperty = DependencyProperty.Register("IsSingleUsed", typeof(bool), typeof(MainWindow), new PropertyMetadata(false, OnPropertyChanged_IsSingleUsed));
        public static readonly DependencyProperty IsSlowerUpdateLadderProperty = DependencyProperty.Register("IsSlowerUpdateLadder", typeof(bool), typeof(MainWindow), new PropertyMetadata(false, OnPropertyChanged_IsSlowerUpdateLadder));
        public static readonly DependencyProperty CfcCommandProperty = DependencyProperty.Register("CfcCommand", typeof(ICommand), typeof(MainWindow), new PropertyMetadata((ICommand)null, OnPropertyChanged_CfcCommand));
        /// <summary>
        /// The default is null rather than a new collection, because a reference-type default in
        /// metadata would be one instance shared by every window; each window must assign its own
        /// collection.
        /// </summary>
        public static readonly DependencyProperty CommandersProperty = DependencyProperty.Register("Commanders", typeof(ObservableCollection<IMCommander>), typeof(MainWindow), new PropertyMetadata((ObservableCollection<IMCommander>)null, OnPropertyChanged_Commanders));
        public static readonly DependencyProperty ComparerProperty = DependencyProperty.Register("Comparer", typeof(IProjectComparer), typeof(MainWindow), new PropertyMetadata((IProjectComparer)null, OnPropertyChanged_Comparer));
        /// <summary>
        /// A null default for these nullable types stands for "not set", which a zero Size or
        /// Vector could not express.
        /// </summary>
        public static readonly DependencyProperty MaximizeSizeProperty = DependencyProperty.Register("MaximizeSize", typeof(Size?), typeof(MainWindow), new PropertyMetadata((Size?)null, OnPropertyChanged_MaximizeSize));
        public static readonly DependencyProperty MaximizeTopLeftFixedProperty = DependencyProperty.Register("MaximizeTopLeftFixed", typeof(Vector?), typeof(MainWindow), new PropertyMetadata((Vector?)null, OnPropertyChanged_MaximizeTopLeftFixed));
        public static readonly DependencyProperty ExtensionProperty = DependencyProperty.Register("Extension", typeof(IExtension), typeof(MainWindow), new PropertyMetadata((IExtension)null, OnPropertyChanged_Extension));

        /// <summary>
        /// Explicit implementation: callers see this member only through IMainWindow, and it
        /// returns the same Dispatcher as the base Window.
        /// </summary>
        Dispatcher IMainWindow.Dispatcher
        {
            get { return base.Dispatcher; }
        }

        double IMainWindow.ActualWidth
        {
            get { return base.ActualWidth; }
        }

        double IMainWindow.ActualHeight
        {
            get { return base.ActualHeight; }
        }

        /// <summary>
        /// The window handle is nonzero only from SourceInitialized onward, so this is the earliest
        /// point at which an HwndSource can be looked up.
        /// </summary>
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // FromHwnd returns null when no HwndSource wraps the handle; in that case no hook is
            // added and the render mode is left unchanged.
            if (source != null)
            {
                HwndTarget target = source.CompositionTarget;
                // Every native message to the window now passes through WinProc before WPF handles
                // it.
                source.AddHook(new HwndSourceHook(this.WinProc));
                // Default lets WPF use hardware rendering where it is available, instead of
                // forcing software rendering.
                target.RenderMode = RenderMode.Default;
            }
        }
    }
}
