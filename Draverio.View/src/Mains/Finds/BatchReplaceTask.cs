/*
 * Collects the results of a batch replace run, with every change to the result list made under one
 * lock. The constructor stores the search range, the find and replace format lists and the replace
 * item count. Each Report overload takes a program unit and an index into the find format list,
 * builds a FindResult marked as a replacement, and appends it to the shared list. Sort reorders
 * that same list under the same lock, so Report and Sort calls made at the same time take turns
 * instead of interleaving.
 */
namespace Draverio.View.Mains.Finds
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Draverio.Common.Programs.FBDs;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Mains.Finds;

    /// <summary>
    /// 批量替换任务
    /// </summary>
    public class BatchReplaceTask : IBatchReplaceTask
    {
        private FindRange range;
        private List<FindFormat> findformat;
        private List<FindFormat> replaceformat;
        private int replaceitemcount;

        /// <summary>
        /// 结果列表
        /// </summary>
        private List<FindResult> batchreplaceresults;

        /// <summary>
        /// Every Report and Sort locks on this object, so batchreplaceresults is only changed while
        /// this lock is held.
        /// </summary>
        private object resultlock = "结果输出锁";

        /// <summary>
        /// 构造
        /// </summary>
        public BatchReplaceTask(FindRange _range, List<FindFormat> _findformat, List<FindFormat> _replaceformat, int _replaceItemCount)
        {
            this.range = _range;
            this.findformat = _findformat;
            this.replaceformat = _replaceformat;
            this.replaceitemcount = _replaceItemCount;

            // Starts empty, and only Report adds results to it.
            this.batchreplaceresults = new List<FindResult>();
        }

        /// <summary>
        /// 查找范围
        /// </summary>
        public FindRange Range
        {
            get { return this.range; }
        }

        /// <summary>
        /// 查找范围
        /// </summary>
        IFindRange IBatchReplaceTask.Range
        {
            get { return this.Range; }
        }

        /// <summary>
        /// 查找格式
        /// </summary>
        public List<FindFormat> FindFormat
        {
            get { return this.findformat; }
        }

        /// <summary>
        /// 查找格式
        /// </summary>
        List<IFindFormat> IBatchReplaceTask.FindFormat
        {
            // Builds a new list on every read by casting each stored format to IFindFormat, so
            // adding to or removing from the returned list leaves findformat unchanged.
            get { return this.FindFormat.Cast<IFindFormat>().ToList(); }
        }

        /// <summary>
        /// 替换格式
        /// </summary>
        public List<FindFormat> ReplaceFormat
        {
            get { return this.replaceformat; }
        }

        /// <summary>
        /// 替换格式
        /// </summary>
        List<IFindFormat> IBatchReplaceTask.ReplaceFormat
        {
            // Same as FindFormat: the result is a fresh list each time, not the stored
            // replaceformat.
            get { return this.ReplaceFormat.Cast<IFindFormat>().ToList(); }
        }

        /// <summary>
        /// 替换项个数（FindFormat.Count的倍数）
        /// </summary>
        public int ReplaceItemCount
        {
            get { return this.replaceitemcount; }
        }

        /// <summary>
        /// 批量替换结果列表
        /// </summary>
        public IList<FindResult> BatchReplaceResults
        {
            // Returns the same list object that Report appends to and Sort reorders, not a copy.
            get { return this.batchreplaceresults; }
        }

        /// <summary>
        /// 正在更新批量替换结果信息
        /// </summary>
        private bool isupdatebatchreplace;
        public bool IsUpdateBatchReplace
        {
            get { return this.isupdatebatchreplace; }
            set { this.isupdatebatchreplace = value; }
        }

        /// <summary>
        /// 排序
        /// </summary>
        public void Sort()
        {
            lock (this.resultlock)
            {
                this.batchreplaceresults.Sort();
            }
        }

        /// <summary>
        /// 报告
        /// </summary>
        public void Report(ILadUnit unit, int index)
        {
            lock (this.resultlock)
            {
                // index selects the find format that matched, so it must lie in
                // 0..FindFormat.Count-1. Otherwise the list indexer throws
                // ArgumentOutOfRangeException, and the lock statement still releases the lock.
                var result = new FindResult(Enum_FindResult.Lad, this.FindFormat[index], unit);
                // Marks the entry as a replacement rather than a plain find hit.
                result.IsReplace = true;
                this.batchreplaceresults.Add(result);
            }
        }

        /// <summary>
        /// 报告
        /// </summary>
        public void Report(IStlUnit unit, int index)
        {
            lock (this.resultlock)
            {
                // Same steps as the ladder overload: a replacement result for this unit and the
                // indexed find format.
                var result = new FindResult(Enum_FindResult.Lad, this.FindFormat[index], unit);
                result.IsReplace = true;
                this.batchreplaceresults.Add(result);
            }
        }

        /// <summary>
        /// 报告
        /// </summary>
        public void Report(IFbdUnit unit, int index)
        {
            lock (this.resultlock)
            {
                // Same steps again, for this unit type.
                var result = new FindResult(Enum_FindResult.Lad, this.FindFormat[index], unit);
                result.IsReplace = true;
                this.batchreplaceresults.Add(result);
            }
        }
    }
}
