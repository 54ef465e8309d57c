/*
 * Shows the screen on top of the bound execution core's screen stack inside BD_Host, and answers
 * monitor queries for it. Setting Core moves the Restarting, Aborting and ScreenStackChanged
 * handlers from the old core to the new one and recomputes Screen as the last stack entry. Each
 * Screen change swaps BD_Host's child for the element wpfroot gives for that screen's Panel, while
 * Restarting and Aborting clear wpfroot. Through the IMonitorViewport members the monitor pulls
 * the element list on the UI thread and pushes change notices back, which reach oscilloscope items
 * directly and PLC values through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections;
using System.Collections.Concurrent;

using System.Threading;

using Conv = System.Convert;

using Mon = Draverio.Common.Mains.Monitor;


using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Histories;
using Draverio.UDVs.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.View.UDVs.Visuals;


namespace Draverio.View.UDVs.Executors
{
	/// <summary>
	/// UDVExecutor.xaml 的交互逻辑
	/// </summary>
	public partial class UDVExecutor : UserControl, IUDVExecutor , Mon.IMonitorViewport {

		/// <summary>
		/// Created once in the constructor before InitializeComponent, so OnScreenChanged can use
		/// it even if XAML sets Screen during initialization; cleared when the core restarts or
		/// aborts.
		/// </summary>
		private UDVWpfRoot wpfroot;
		private UDVWpfControl wpfhosted;


        #region Prop


        public IUDVExecutionCore Core {
            get { return (IUDVExecutionCore)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
             "Core", typeof(IUDVExecutionCore), typeof(UDVExecutor),
             new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is UDVExecutor s) s.OnCoreChanged(e);
        }
        /// <summary>
        /// The old core is unhooked before the new one is hooked, so a replaced core can no longer
        /// clear wpfroot or move Screen; a null core or an empty stack leaves Screen null.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            if (e.OldValue is IUDVExecutionCore)
            {
                IUDVExecutionCore old = (IUDVExecutionCore)e.OldValue;
                old.Restarting -= this.OnCoreRestarting;
                old.Aborting -= this.OnCoreAborting;
                old.ScreenStackChanged -= this.OnCoreScreenStackChanged;
            }
            if (e.NewValue is IUDVExecutionCore)
            {
                IUDVExecutionCore nov = (IUDVExecutionCore)e.NewValue;
                nov.Restarting += this.OnCoreRestarting;
                nov.Aborting += this.OnCoreAborting;
                nov.ScreenStackChanged += this.OnCoreScreenStackChanged;
            }
            this.Screen = this.Core?.ScreenStack?.LastOrDefault();
        }

        public IUDVScreen Screen {
            get { return (IUDVScreen)GetValue(ScreenProperty); }
            set { SetValue(ScreenProperty, value); }
        }

        public static readonly DependencyProperty ScreenProperty = DependencyProperty.Register(
             "Screen", typeof(IUDVScreen), typeof(UDVExecutor),
             new PropertyMetadata(null, OnPropertyChanged_Screen));

        private static void OnPropertyChanged_Screen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is UDVExecutor s) s.OnScreenChanged(e);
        }
        /// <summary>
        /// The host is emptied and wpfroot re-enabled before the null check, so a null Screen
        /// leaves an empty border with wpfhosted null.
        /// </summary>
        protected virtual void OnScreenChanged(DependencyPropertyChangedEventArgs e) {
            this.BD_Host.Child = null;
            this.wpfroot.IsEnabled = true;
            this.wpfhosted = null;
            if (this.Screen == null) return;
            this.wpfhosted = this.wpfroot.GetOrCreate(this.Screen.Panel);
            this.BD_Host.Child = this.wpfhosted;
        }


        #endregion


        #region Mon


        /// <summary>
        /// Built synchronously through Dispatcher.Invoke, so a caller on another thread receives
        /// the finished list; it is empty when Core, Screen or the screen's Parent project is null.
        /// Duplicates are kept, so one PLC value may appear several times.
        /// </summary>
        IEnumerable<IMonitorViewportElement> Mon.IMonitorViewport.Visibles {
            get {
                List<IMonitorViewportElement> elems = new List<IMonitorViewportElement>();
                this.Dispatcher.Invoke(() => {
                    if (this.Core == null) return;
                    if (this.Screen == null) return;
                    IUDVProject prj = this.Screen.Parent;
                    if (prj == null) return;
                    foreach (IUDVOscillioscope oscillioscope in this.Core.Oscillioscopes)
                    {
                        for (int i = 0; i < oscillioscope.Count; i++)
                        {
                            // Items are read by index through the IQList view, so each
                            // oscilloscope must implement IQList<IUDVOscilloscopeItem> or the cast
                            // throws.
                            IUDVOscilloscopeItem oscilloscopeItem = ((IQList<IUDVOscilloscopeItem>)oscillioscope)[i];
                            elems.Add(oscilloscopeItem);
                        }
                    }

                    foreach (IUDVHistory history in prj.Histories)
                    {
                        for (int i = 0; i < history.Count; i++)
                        {
                            IUDVHistoryItem hisitem = ((IQList<IUDVHistoryItem>)history)[i];
                            if (hisitem.Getter is IUDVPlcValue plc)
                            {
                                elems.Add(plc);
                            }
                        }
                        // A trigger-sampled history also contributes its trigger when that is a
                        // PLC value.
                        if (history.SampleMode is IUDVTriggerSample smp) { if (smp.Trigger is IUDVPlcValue plc) elems.Add(plc); }
                    }
                    foreach (IUDVAlertBase alert in prj.Alerts)
                    {
                        foreach (IUDVAlertItemBase item in alert.Items)
                        {
                            // Disabled alert items contribute nothing.
                            if (!item.IsEnabled) continue;
                            item.ForEachValue(value => { if (value is IUDVPlcValue plc) elems.Add(plc); });
                        }
                    }
                    // Only values the project reaches from the current screen are added here.
                    prj.ForEachValue(this.Screen, value => { if (value is IUDVPlcValue plc) elems.Add(plc); });
                });
                return elems;
            }
        }



        /// <summary>
        /// Oscilloscope items are notified on the calling thread, PLC values raise their Value
        /// change on the UI thread while the caller waits, and other element types are ignored.
        /// </summary>
        void Mon.IMonitorViewport.NoticeChange(IMonitorViewportElement vs) {
            if (vs is UDVOscilloscopeItem oscilloscopeItem) oscilloscopeItem.IvValueChanged();
            if (vs is UDVPlcValue plcvalue)
            {
                this.Dispatcher.Invoke(() => plcvalue.IvProp("Value"));
            }
        }



        #endregion







        public UDVExecutor() : base() {
            this.wpfroot = new UDVWpfRoot() { IsEditing = false, IsMoving = false, IsEnabled = true }; 
			this.InitializeComponent();
		}


        #region Calls

        /// <summary>
        /// Screen is not touched here; the host changes only when the stack next changes.
        /// </summary>
        private void OnCoreRestarting(object sender, EventArgs e)
        {
            this.wpfroot.Clear();
        }

        private void OnCoreAborting(object sender, EventArgs e)
        {
            this.wpfroot.Clear();
        }

        /// <summary>
        /// Every kind of stack change, including a reset, recomputes the top entry.
        /// </summary>
        private void OnCoreScreenStackChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Screen = this.Core?.ScreenStack?.LastOrDefault();
        }


        #endregion
	}

}
