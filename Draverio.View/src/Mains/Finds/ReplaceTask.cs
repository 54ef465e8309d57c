/*
 * Holds one replace request: the range, the find format and the replace format given at
 * construction, plus a list of hits that the caller fills before passing the task on. The range
 * and the formats are fixed once the task is built, so only the hit list and the IsUpdateReplace
 * flag change afterwards. Count and the indexer both read that list.
 */
using Draverio.Common.Mains.Finds;
using System.Collections.Generic;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 替换任务体：在查找范围内把查找格式的命中替换为替换格式，任务本身就是要替换的命中列表
    /// </summary>
    public class ReplaceTask : IReplaceTask
    {
        private FindRange range;
        private FindFormat findformat;
        private FindFormat replaceformat;
        /// <summary>
        /// Created empty in the constructor and not assigned again, so hits added through
        /// ReplaceItems show up in Count and the indexer straight away.
        /// </summary>
        private List<FindResult> replaceitems;
        private bool isupdatereplace;

        public ReplaceTask(FindRange _range, FindFormat _findformat, FindFormat _replaceformat)
        {
            this.range = _range;
            this.findformat = _findformat;
            this.replaceformat = _replaceformat;
            this.replaceitems = new List<FindResult>();
        }

        public FindRange Range { get { return this.range; } }
        IFindRange IReplaceTask.Range { get { return this.Range; } }

        public FindFormat FindFormat { get { return this.findformat; } }
        IFindFormat IReplaceTask.FindFormat { get { return this.FindFormat; } }

        public FindFormat ReplaceFormat { get { return this.replaceformat; } }
        IFindFormat IReplaceTask.ReplaceFormat { get { return this.ReplaceFormat; } }

        /// <summary>
        /// 获取要替换的命中结果
        /// </summary>
        public List<FindResult> ReplaceItems { get { return this.replaceitems; } }

        /// <summary>
        /// 获取或设置替换区域虚拟栈是否被更新
        /// </summary>
        public bool IsUpdateReplace { get { return this.isupdatereplace; } set { this.isupdatereplace = value; } }

        public int Count { get { return this.replaceitems.Count; } }

        /// <summary>
        /// An id outside the list gives null instead of throwing. With two hits, ids -1 and 2
        /// return null and id 1 returns the second hit.
        /// </summary>
        public IFindResult this[int id] { get { return id >= 0 && id < this.replaceitems.Count ? this.replaceitems[id] : null; } }
    }
}
