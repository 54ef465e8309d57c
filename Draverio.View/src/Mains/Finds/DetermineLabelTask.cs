namespace Draverio.View.Mains.Finds
{
    using Draverio.Common;
    using Draverio.Common.Mains.Finds;

    /// <summary>
    /// 判断标签任务
    /// </summary>
    public class DetermineLabelTask : IDetermineLabelTask
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_label"></param>
        public DetermineLabelTask(string _label)
        {
            // The label is stored as given, null included, and cannot be changed afterwards.
            this.label = _label;
        }

        /// <summary>
        /// 标签
        /// </summary>
        private string label;
        public string Label
        {
            get { return this.label; }
        }
    }
}
