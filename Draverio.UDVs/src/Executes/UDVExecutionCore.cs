/*
 * Runs a loaded project: Start ties simulators to their G-code values, groups date/time values by
 * format, resets oscilloscopes, alerts and history samplers, and hooks trigger-based histories,
 * then Restart opens a start screen and a one-second DispatcherTimer. Each tick advances the
 * date/time values and counts down per-history and per-alert second counters, recording or
 * checking alerts when a counter runs out. Screens form a stack whose changes are forwarded as
 * ScreenStackChanged, with CloseAndOpenScreen folding its remove and add into one Reset. Abort
 * clears the screens, runs the trigger unhooks and disposes the timer; Dispose also releases the
 * simulator watchers and drops the project.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Executes
{
    public class UDVExecutionCore
        : IUDVExecutionCore
        , INotifyPropertyChanged
        , IDisposable
    {
        /// <summary>
        /// The project being run; Dispose sets it to null.
        /// </summary>
        private IUDVProject udvproject;
        private string name;
        /// <summary>
        /// The last element is the screen on top: OpenScreen appends and CloseScreen removes from
        /// the end.
        /// </summary>
        private ObservableCollection<IUDVScreen> screenstack;
        private List<IUDVOscillioscope> oscillioscopes;
        /// <summary>
        /// Keyed by object name, with a null or empty name stored under the empty string; only the
        /// first simulator seen for a name is kept.
        /// </summary>
        private Dictionary<string, IUDVRouteSimulator> routesimulators;
        private Dictionary<string, IUDVRobotSimulator> robotsimulators;
        /// <summary>
        /// Date/time values grouped by their Format; every value in every list gets ClockTick once
        /// per second.
        /// </summary>
        private Dictionary<UDVTimeFormat, IList<IUDVDateAndTime>> timevalues;
        /// <summary>
        /// Created by Restart only while null and disposed by Abort and Dispose, so at most one
        /// timer ticks at a time.
        /// </summary>
        private DispatcherTimer clock1s;
        /// <summary>
        /// True only while CloseAndOpenScreen runs, so its two stack changes are not forwarded one
        /// by one.
        /// </summary>
        private bool _ignore_screenstackchanged;
        /// <summary>Unhooks the trigger watchers HistoryStart set; Abort runs them.</summary>
        private List<Action> triggerunhooks = new List<Action>();

        /// <summary>
        /// The project must not be null, since its Name is read at once; the stack is watched from
        /// here on so every later change is forwarded.
        /// </summary>
        public UDVExecutionCore(IUDVProject _udvproject)
        {
            udvproject = _udvproject;

            name = udvproject.Name;
            screenstack = new ObservableCollection<IUDVScreen>();
            oscillioscopes = new List<IUDVOscillioscope>();
            routesimulators = new Dictionary<string, IUDVRouteSimulator>();
            robotsimulators = new Dictionary<string, IUDVRobotSimulator>();
            timevalues = new Dictionary<UDVTimeFormat, IList<IUDVDateAndTime>>();

            screenstack.CollectionChanged += OnScreenStackCollectionChanged;
        }

        /// <summary>
        /// The casts hold because InstallSimulator only adds the concrete simulator classes to
        /// these dictionaries.
        /// </summary>
        public void Dispose()
        {
            foreach (Objects.UDVRouteSimulator i in routesimulators.Values)
            {
                i.GCodeWatcher?.Dispose();
                i.Simulated = null;
                i.GCodeWatcher = null;
            }
            foreach (Objects.UDVRobotSimulator i in robotsimulators.Values)
            {
                i.GCodeWatcher?.Dispose();
                i.Simulated = null;
                i.GCodeWatcher = null;
            }
            routesimulators.Clear();
            robotsimulators.Clear();

            // Unsubscribing before Clear means listeners get no final ScreenStackChanged from the
            // disposal.
            screenstack.CollectionChanged -= OnScreenStackCollectionChanged;
            screenstack.Clear();

            // Same timer teardown as Abort.
            if (clock1s != null)
            {
                clock1s.Tick -= OnClock1sTick;
                App.MW.DisposeDispatcherTimer(clock1s);
                clock1s = null;
            }

            udvproject = null;
        }

        public override string ToString()
        {
            return Name;
        }

        public IUDVProject UDVProject
        {
            get
            {
                return udvproject;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Only this setter raises PropertyChanged; the name copied in the constructor does
                // not.
                name = value;
                IvProp(nameof(Name));
            }
        }

        public IList<IUDVScreen> ScreenStack
        {
            get
            {
                return screenstack;
            }
        }

        public IList<IUDVOscillioscope> Oscillioscopes
        {
            get
            {
                return oscillioscopes;
            }
        }

        /// <summary>
        /// Starts a run of the project (its status set to Running): installs the simulators, G-code
        /// values and date/time values, starts the oscilloscopes, alerts and histories, then Restart
        /// opens the start screen and starts the clock.
        /// </summary>
        public void Start()
        {
            // Simulators must be installed first, because InstallGCodeValue finds them by name and
            // skips values whose target is not in the dictionaries.
            InstallSimulator(udvproject);
            InstallGCodeValue(udvproject);
            InstallDateAndTime(udvproject);
            OscilloscopeStart(udvproject);
            AlertStart(udvproject);
            HistoryStart(udvproject);
            Restart();
        }

        public void Restart()
        {
            // The clear is forwarded as ScreenStackChanged before Restarting fires, and listeners
            // see the stack empty.
            screenstack.Clear();

            Restarting?.Invoke(this, new EventArgs());

            // Only the first start-point screen is opened. If there is none (the start screen was
            // deleted, or a file marks none), the first screen is.
            foreach (var i in udvproject.Screens)
            {
                if (i.IsStartPoint)
                {
                    screenstack.Add(i);
                    break;
                }
            }
            // Falls back to the first screen; a project with no screens leaves the stack empty.
            if (screenstack.Count == 0 && udvproject.Screens.Count > 0)
                screenstack.Add(udvproject.Screens[0]);

            //1秒周期タイマーが未設定なら作成して開始する
            if (clock1s == null)
            {
                // Runs only when no timer exists, so calling Restart on a running project keeps
                // the current timer rather than adding a second Tick.
                clock1s = App.MW.CreateDispatcherTimer();
                clock1s.Interval = TimeSpan.FromSeconds(1);
                clock1s.Tick += OnClock1sTick;
                clock1s.Start();
            }
        }

        /// <summary>
        /// Simulators, their watchers and the date/time lists stay installed here; only Dispose
        /// clears the simulator dictionaries.
        /// </summary>
        public void Abort()
        {
            screenstack.Clear();

            Aborting?.Invoke(this, new EventArgs());

            // Each unhook removes one trigger handler set by HistoryStart; the list is then
            // emptied so a second Abort has nothing to run.
            foreach (Action unhook in triggerunhooks)
            {
                unhook();
            }
            triggerunhooks.Clear();

            //1秒1度タイマーが設定されていたら停止する
            if (clock1s != null)
            {
                clock1s.Tick -= OnClock1sTick;
                App.MW.DisposeDispatcherTimer(clock1s);
                clock1s = null;
            }
        }

        /// <summary>
        /// ルートレール並びにロボットレールシミュレータをインストール
        /// </summary>
        /// <param name="pro"></param>
        public void InstallSimulator(IUDVProject pro)
        {
            pro.ForEachObject(obj =>
            {
                if (obj is Objects.UDVRouteSimulator)
                {
                    var sim = (Objects.UDVRouteSimulator)obj;
                    string name = obj.Name;
                    // A null name becomes the empty key, which G-code values with an empty target
                    // name also look up.
                    if (string.IsNullOrEmpty(name))
                    {
                        name = string.Empty;
                    }
                    // For a name already present, the later simulator gets no new watcher and is
                    // left out; an installed one keeps its existing watcher.
                    if (!routesimulators.ContainsKey(name))
                    {
                        sim.GCodeWatcher = new Objects.UDVGCodeWatcher();
                        routesimulators.Add(name, sim);
                    }
                }
                if (obj is Objects.UDVRobotSimulator)
                {
                    var sim = (Objects.UDVRobotSimulator)obj;
                    string name = obj.Name;
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        name = string.Empty;
                    }
                    if (!robotsimulators.ContainsKey(name))
                    {
                        sim.GCodeWatcher = new Objects.UDVGCodeWatcher();
                        robotsimulators.Add(name, sim);
                    }
                }
            });
        }

        /// <summary>
        /// GCode変数を各レールシミュレータに監視対象としてインストール
        /// </summary>
        /// <param name="pro"></param>
        public void InstallGCodeValue(IUDVProject pro)
        {
            // A G-code value goes to the watcher of every simulator whose name equals its target,
            // so a route and a robot simulator with the same name both watch it; with no match it
            // is ignored.
            pro.ForEachValue(value =>
            {
                if (value is IUDVGCodeValue)
                {
                    var gcodevalue = (IUDVGCodeValue)value;
                    IUDVRouteSimulator routesim = null;
                    IUDVRobotSimulator robotsim = null;

                    string name = gcodevalue.TargetObjectName;
                    if (string.IsNullOrEmpty(name))
                        name = string.Empty;
                    if (routesimulators.TryGetValue(name, out routesim))
                        routesim.GCodeWatcher.Add(gcodevalue);
                    if (robotsimulators.TryGetValue(name, out robotsim))
                        robotsim.GCodeWatcher.Add(gcodevalue);
                }
            });
        }

        /// <summary>
        /// 指定したプロジェクトの現在日時、現在時刻をインストールする
        /// </summary>
        /// <param name="pro"></param>
        public void InstallDateAndTime(IUDVProject pro)
        {
            pro.ForEachValue(value =>
            {
                if (value is IUDVDateAndTime)
                {
                    var val = (IUDVDateAndTime)value;
                    IList<IUDVDateAndTime> list = null;
                    // The first value of a format creates its list; e.g. two values with the same
                    // Format end up in one list and both tick.
                    if (!timevalues.TryGetValue(val.Format, out list))
                    {
                        list = new List<IUDVDateAndTime>();
                        timevalues.Add(val.Format, list);
                    }
                    list.Add(val);
                }
            });
        }

        /// <summary>
        /// オシロスコープを起動する
        /// </summary>
        /// <param name="pro"></param>
        public void OscilloscopeStart(IUDVProject pro)
        {
            // One timestamp is shared by all items so every trace starts at the same moment.
            DateTime starttime = DateTime.Now;

            // Rebuilt on each start from the objects currently in the project.
            oscillioscopes.Clear();
            pro.ForEachObject(obj =>
            {
                if (!(obj is IUDVOscillioscope))
                    return;

                IUDVOscillioscope osci = (IUDVOscillioscope)obj;
                oscillioscopes.Add(osci);
                for (int i = 0; i < osci.Count; ++i)
                {
                    IUDVOscilloscopeItem item = osci[i];
                    // Each item's data takes the item's Stroke as its colour and is emptied before
                    // the new run.
                    item.Data.Foreground = item.Stroke;
                    item.Data.Clear();
                    item.StartTime = starttime;
                }
            });
        }

        /// <summary>
        /// アラートを開始する
        /// </summary>
        /// <param name="pro"></param>
        public void AlertStart(IUDVProject pro)
        {
            foreach (Common.UDVs.Alerts.IUDVAlertBase alert in pro.Alerts)
            {
                // TimeSpanLast is the countdown the clock tick decrements once per second; setting
                // it to TimeSpan makes the first check happen after TimeSpan ticks.
                alert.TimeSpanLast = alert.TimeSpan;

                foreach (Common.UDVs.Alerts.IUDVAlertItemBase i in alert.Items)
                {
                    i.AlertReset();
                }
            }
        }

        /// <summary>
        /// ヒストリを開始する
        /// </summary>
        /// <param name="pro"></param>
        public void HistoryStart(IUDVProject pro)
        {
            foreach (Common.UDVs.Histories.IUDVHistory history in pro.Histories)
            {
                if (history.SampleMode is Common.UDVs.Histories.IUDVTimerSample)
                {
                    var timersample = (Common.UDVs.Histories.IUDVTimerSample)history.SampleMode;
                    // Timer samples count down TimeSpan ticks before the first record.
                    timersample.TimeSpanLast = timersample.TimeSpan;
                }
                else if (history.SampleMode is Common.UDVs.Histories.IUDVClockSample)
                {
                    var clocksample = (Common.UDVs.Histories.IUDVClockSample)history.SampleMode;
                    // Clock samples count whole minutes in seconds, e.g. Minute 5 gives 300 ticks
                    // before the first record.
                    clocksample.TimeSpanLast = clocksample.Minute * 60;
                }
                else if (history.SampleMode is Common.UDVs.Histories.IUDVTriggerSample)
                {
                    var triggersample = (Common.UDVs.Histories.IUDVTriggerSample)history.SampleMode;
                    // A trigger sample without a trigger records nothing; the unhook is kept so
                    // Abort can detach the handler.
                    if (triggersample.Trigger != null)
                    {
                        triggerunhooks.Add(WatchTrigger(triggersample.Trigger, triggersample.AutoReset, history.InvokeRecord));
                    }
                }
            }
        }

        /// <summary>
        /// Records when the trigger turns ON (the monitor raises its Value change); an auto-reset
        /// trigger is set OFF again at once. Returns what unhooks the watch.
        /// </summary>
        public static Action WatchTrigger(IUDVValue<bool> trigger, bool autoreset, Action record)
        {
            // Starting from the current value means a trigger already ON at start records only
            // after going OFF and then ON again.
            bool last = trigger.Value;
            // Runs on any property change of the trigger but acts only on a rise from OFF to ON.
            PropertyChangedEventHandler handler = (sender, e) =>
            {
                bool on = trigger.Value;
                if (on && !last)
                {
                    last = true;
                    record();
                    if (autoreset)
                    {
                        // Setting the value inside the handler may re-enter it; that nested call
                        // sees OFF and sets last to false, and the outer call then sets it to
                        // false again, so the next rise records again.
                        trigger.Value = on = false;
                    }
                }
                last = on;
            };
            trigger.PropertyChanged += handler;
            // The returned action removes this same handler instance.
            return () => trigger.PropertyChanged -= handler;
        }

        /// <summary>
        /// スクリーンを開く
        /// </summary>
        /// <param name="screen"></param>
        public void OpenScreen(IUDVScreen screen)
        {
            // Pushes onto the top; the same screen can appear on the stack more than once.
            screenstack.Add(screen);
        }

        /// <summary>
        /// 現在のスクリーンを返しつつ、新しいスクリーンを開く
        /// </summary>
        /// <param name="screen"></param>
        public void CloseAndOpenScreen(IUDVScreen screen)
        {
            // With the flag set, neither the pop nor the push is forwarded; one Reset is sent
            // after both. On an empty stack only the push takes place.
            _ignore_screenstackchanged = true;
            CloseScreen();
            OpenScreen(screen);
            _ignore_screenstackchanged = false;
            ScreenStackChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// スクリーンを閉じる
        /// </summary>
        public void CloseScreen()
        {
            // An empty stack is left as it is.
            if (screenstack.Count() == 0)
            {
                return;
            }
            screenstack.RemoveAt(screenstack.Count() - 1);
        }

        public event EventHandler Restarting;
        public event EventHandler Aborting;
        public event NotifyCollectionChangedEventHandler ScreenStackChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Forwards stack changes with this core as sender, except while CloseAndOpenScreen has
        /// them suppressed.
        /// </summary>
        private void OnScreenStackCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_ignore_screenstackchanged)
                return;

            ScreenStackChanged?.Invoke(this, e);
        }

        /// <summary>
        /// 秒周期クロックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClock1sTick(object sender, EventArgs e)
        {
            //日時と時刻の変更をしましょう。
            foreach (var i in timevalues)
            {
                // Date/time values tick first, then history sampling, then alert checks, all in
                // the same tick.
                foreach (var v in i.Value)
                {
                    v.ClockTick();
                }
            }

            //ヒストリの周期処理を実行する
            foreach (var i in udvproject.Histories)
            {
                if (i.SampleMode is Common.UDVs.Histories.IUDVTimerSample)
                {
                    var timersample = (Common.UDVs.Histories.IUDVTimerSample)i.SampleMode;
                    // Pre-decrement: with TimeSpan 3 the counter goes 3→2→1→0 and records on the
                    // third tick; a TimeSpan of 0 or less records on every tick.
                    if (--timersample.TimeSpanLast <= 0)
                    {
                        i.InvokeRecord();
                        timersample.TimeSpanLast = timersample.TimeSpan;
                    }
                }
                else if (i.SampleMode is Common.UDVs.Histories.IUDVClockSample)
                {
                    var clocksample = (Common.UDVs.Histories.IUDVClockSample)i.SampleMode;
                    // With Minute 1 the counter goes from 60 down and records on the 60th tick;
                    // Minute 0 records on every tick.
                    if (--clocksample.TimeSpanLast <= 0)
                    {
                        i.InvokeRecord();
                        clocksample.TimeSpanLast = clocksample.Minute * 60;
                    }
                }
            }

            //アラートの周期処理を実行する
            foreach (var i in udvproject.Alerts)
            {
                // When an alert's countdown runs out, every item is checked and each one whose
                // Alert returns true is raised, not just the first; then the countdown restarts
                // from TimeSpan.
                if (--i.TimeSpanLast <= 0)
                {
                    foreach (var v in i.Items)
                    {
                        if (v.Alert())
                        {
                            i.InvokeAlert(v);
                        }
                    }
                    i.TimeSpanLast = i.TimeSpan;
                }
            }
        }
    }
}
