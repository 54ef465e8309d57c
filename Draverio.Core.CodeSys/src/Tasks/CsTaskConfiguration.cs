/*
 * Holds the tasks and system events of one task configuration in observable collections, handed
 * out as IList so callers edit them in place. Task group management keeps no state here. It reads
 * and changes the static CsTask.G_TaskGroupList, which every task and every configuration shares.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Tasks;
using System.Collections.ObjectModel;

namespace Draverio.Core.CodeSys.Tasks
{
    /// <summary>
    /// タスク設定を表すクラスです。
    /// </summary>
    public class CsTaskConfiguration : ICsTaskConfiguration
    {
        // フィールド
        #region "Field"

        /// <summary>
        /// タスクのリストです。
        /// </summary>
        private ObservableCollection<CsTask> tasks;

        /// <summary>
        /// システムイベントのリストです。
        /// </summary>
        private ObservableCollection<CsSystemEvent> sysevents;
                
        #endregion

        #region "Public"
        
        /// <summary>
        /// デフォルトの初期化動作です。
        /// </summary>
        public CsTaskConfiguration()
        {
            // Both collections are created once and never replaced, so the references returned by
            // Tasks and SysEvents stay valid for the life of the configuration.
            tasks = new ObservableCollection<CsTask>();
            sysevents = new ObservableCollection<CsSystemEvent>();
        }

        /// <summary>
        /// タスクのリストです。
        /// </summary>
        public IList<CsTask> Tasks { get { return tasks; } }
        IEnumerable<ICsTask> ICsTaskConfiguration.Tasks { get { return this.Tasks; } }

        /// <summary>
        /// システムイベントのリストです。
        /// </summary>
        public IList<CsSystemEvent> SysEvents { get { return sysevents; } }
        IEnumerable<ICsSystemEvent> ICsTaskConfiguration.SysEvents { get { return this.SysEvents; } }
                
        #endregion

        #region "TG_GroupList"

        /// <summary>
        /// タスクグループのリストを取得します。
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ICsTaskGroup> GetTaskGroups()
        {
            return CsTask.G_TaskGroupList;
        }

        /// <summary>
        /// タスクグループを追加します。
        /// </summary>
        public void AddTaskGroup()
        {
            // The constructor keeps the name as given, so Rename is what makes it unique. For
            // example, if "NewGroup" and "NewGroup_1" are already listed, the group becomes
            // "NewGroup_2" before it is added.
            var tg = new CsTaskGroup("NewGroup");
            tg.Rename("NewGroup");
            CsTask.G_TaskGroupList.Add(tg);
        }

        /// <summary>
        /// タスクグループを削除します。
        /// </summary>
        /// <param name="tg"></param>
        public void RemoveTaskGroup(ICsTaskGroup tg)
        {
            // Anything that is not a CsTaskGroup, including null, is ignored. Tasks that already
            // point at a removed group keep that reference.
            if ( !(tg is CsTaskGroup) )
                return;
            CsTask.G_TaskGroupList.Remove((CsTaskGroup)tg);
        }
        #endregion
    }
}
