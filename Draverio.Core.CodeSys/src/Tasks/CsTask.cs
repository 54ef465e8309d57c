/*
 * Holds the settings of one IEC task and its ordered list of POU calls. The settings are name,
 * priority, group, type, period, event expression and the watchdog values. Every public setter
 * goes through a protected _Set method that stores the value and then calls IvProp, so
 * PropertyChanged fires after each assignment, even when the value is unchanged. The group and
 * type choices come from two static lists shared by every instance. The group list can be changed
 * at run time through CsTaskConfiguration, so all tasks see the same set of groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Tasks;
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Core.CodeSys.Tasks
{
    /// <summary>
    /// IEC-Taskのパラメータと呼び出しをまとめたクラスです。
    /// </summary>
    public class CsTask : ICsTask, IQList<ICsTaskCall>
    {
        // 型の定義
        #region "Types Definition"

        /// <summary>
        /// タスクグループのリストです。
        /// </summary>
        public static readonly List<CsTaskGroup> G_TaskGroupList =
            new List<CsTaskGroup>() { new CsTaskGroup("IEC-Tasks") };

        /// <summary>
        /// タスクの種類のリストです。
        /// </summary>
        public static readonly List<CsTaskType> G_TaskTypeList =
            ( from Enum_CsTaskType e in Enum.GetValues(typeof(Enum_CsTaskType)) select new CsTaskType(e) ).ToList();

        #endregion

        // フィールド
        #region "Field"

        /// <summary>
        /// タスクの名前です。
        /// </summary>
        private string name;

        /// <summary>
        /// タスクの優先度です。
        /// </summary>
        private int priority;

        /// <summary>
        /// タスクグループです。
        /// </summary>
        private CsTaskGroup taskgroup;

        /// <summary>
        /// タスクの種類です。
        /// </summary>
        private CsTaskType tasktype;

        /// <summary>
        /// （サイクリック処理タスクのみ）タスクの周期です。
        /// </summary>
        private int period;

        /// <summary>
        /// （イベント処理タスクのみ）イベントの式です。
        /// </summary>
        private string eventexpression;

        /// <summary>
        /// ウォッチドッグ機能が有効かどうかのフラグです。
        /// </summary>
        private bool isusedwatchdog;

        /// <summary>
        /// ウャッチドッグタイムの値です [ms]。
        /// </summary>
        private int watchdogtime;

        /// <summary>
        /// ウォッチドッグの感度です。
        /// </summary>
        private int watchdogsensivity;

        /// <summary>
        /// POUの呼び出しリストです。
        /// </summary>
        private List<CsTaskCall> calls;

        #endregion

        /// <summary>
        /// デフォルト初期化動作です。
        /// </summary>
        public CsTask()
        {
            // Defaults for a new task. The group and type are picked from the shared static lists
            // rather than created here, so a new task refers to the same objects the selection
            // lists hold.
            name = "Task";
            priority = 1;
            // Takes whichever group is first in the shared list at construction time, normally the
            // initial "IEC-Tasks" group; if every group has been removed, the task starts with no
            // group (null).
            taskgroup = G_TaskGroupList.FirstOrDefault();
            // The type list is built from Enum.GetValues, which returns members sorted by their
            // underlying values, so the default is the type with the lowest value.
            tasktype = G_TaskTypeList.FirstOrDefault();
            period = 20;
            // Starts as an empty string rather than null, so reading EventExpression on a fresh
            // task gives a usable string.
            eventexpression = string.Empty;
            isusedwatchdog = false;
            watchdogtime = 200;
            watchdogsensivity = 1;
            // The call list is created once and never replaced; Calls, Count and the indexer all
            // read this same list, so calls added through Calls are seen by Count and the indexer.
            calls = new List<CsTaskCall>();
        }

        #region "Public"

        /// <summary>
        /// タスクの名前です。
        /// </summary>
        public string Name { get { return name; } set { _SetName(value); } }

        /// <summary>
        /// タスクの優先度です。
        /// </summary>
        public int Priority { get { return priority; } set { _SetPriority(value); } }

        /// <summary>
        /// タスクグループです。
        /// </summary>
        public CsTaskGroup TaskGroup { get { return taskgroup; } set { _SetTaskGroup(value); } }
        /// <summary>
        /// Interface access casts to CsTaskGroup: assigning any other ICsTaskGroup implementation
        /// throws InvalidCastException, while null passes through and clears the group.
        /// </summary>
        ICsTaskGroup ICsTask.TaskGroup { get { return TaskGroup; } set { TaskGroup = (CsTaskGroup)value; } }

        /// <summary>
        /// タスクグループのリストです。
        /// </summary>
        public IList<CsTaskGroup> TaskGroupList { get { return G_TaskGroupList; } }

        /// <summary>
        /// タスクの種類です。
        /// </summary>
        public CsTaskType TaskType { get { return tasktype; } set { _SetTaskType(value); } }
        /// <summary>
        /// Same cast rule as the group: a value that is not a CsTaskType throws
        /// InvalidCastException, and null is stored as is.
        /// </summary>
        ICsTaskType ICsTask.TaskType { get { return TaskType; } set { TaskType = (CsTaskType)value; } }

        /// <summary>
        /// タスクの種類のリストです。
        /// </summary>
        public IList<CsTaskType> TaskTypeList { get { return G_TaskTypeList; } }

        /// <summary>
        /// （サイクリック処理タスクのみ）タスクの周期です。
        /// </summary>
        public int Period { get { return period; } set { _SetPeriod(value); } }

        /// <summary>
        /// （イベント処理タスクのみ）イベントの式です。
        /// </summary>
        public string EventExpression { get { return eventexpression; } set { _SetEventExpression(value); } }

        /// <summary>
        /// ウォッチドッグ機能が有効かどうかのフラグです。
        /// </summary>
        public bool IsUsedWatchDog { get { return isusedwatchdog; } set { _SetIsUsedWatchDog(value); } }

        /// <summary>
        /// ウャッチドッグタイムの値です [ms]。
        /// </summary>
        public int WatchDogTime { get { return watchdogtime; } set { _SetWatchDogTime(value); } }

        /// <summary>
        /// ウォッチドッグの感度です。
        /// </summary>
        public int WatchDogSensivity { get { return watchdogsensivity; } set { _SetWatchDogSensivity(value); } }

        /// <summary>
        /// POUの呼び出しリストです。
        /// </summary>
        public IList<CsTaskCall> Calls { get { return calls; } }

        #endregion

        #region "Var Set"
        /// <summary>
        /// Each _Set method assigns first and notifies afterwards, so handlers that read the
        /// property see the new value. The name passed to IvProp must match the public property
        /// name for listeners keyed on that name to react.
        /// </summary>
        protected void _SetName(string value)
        {
            name = value;
            IvProp("Name");
        }

        protected void _SetPriority(int value)
        {
            priority = value;
            IvProp("Priority");
        }

        protected void _SetTaskGroup(CsTaskGroup value)
        {
            taskgroup = value;
            IvProp("TaskGroup");
        }

        protected void _SetTaskType(CsTaskType value)
        {
            tasktype = value;
            IvProp("TaskType");
        }

        protected void _SetPeriod(int value)
        {
            period = value;
            IvProp("Period");
        }

        protected void _SetEventExpression(string value)
        {
            eventexpression = value;
            IvProp("EventExpression");
        }

        protected void _SetIsUsedWatchDog(bool value)
        {
            isusedwatchdog = value;
            IvProp("IsUsedWatchDog");
        }

        protected void _SetWatchDogTime(int value)
        {
            watchdogtime = value;
            IvProp("WatchDogTime");
        }

        protected void _SetWatchDogSensivity(int value)
        {
            watchdogsensivity = value;
            IvProp("WatchDogSensivity");
        }
        #endregion

        #region "IQList"

        /// <summary>
        /// リスト内の要素数を参照します。
        /// </summary>
        public int Count { get { return calls.Count(); } }

        /// <summary>
        /// リスト内の要素にアクセスします。（読み取り専用）
        /// </summary>
        /// <param name="id">要素のインデックス</param>
        /// <returns></returns>
        public ICsTaskCall this[int id] { get { if ( id < 0 || id >= Count ) { return null; } return calls[id]; } }
        #endregion

        #region "NotifyPropertyChanged"

        /// <summary>
        /// プロパティに変更があった場合に発火するイベントです。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 指定のプロパティに変更があったことを通知します。
        /// </summary>
        /// <param name="name">変更されたプロパティの名前</param>
        protected void IvProp(string name)
        {
            // The event field is null while nobody is subscribed, so this check avoids a
            // NullReferenceException on tasks that have no listeners.
            if ( PropertyChanged != null )
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
