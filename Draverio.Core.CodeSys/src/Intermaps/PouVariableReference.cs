/*
 * Records one reference between program units: the source unit, the target unit and the variable
 * that links them. All three are fixed at construction, and only IsVisited can change, which
 * callers set themselves.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Intermaps;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.Intermaps
{
    /// <summary>
    /// CodeSys程序变量引用映射
    /// </summary>
    public class PouVariableReference
        : IPouVariableReference
    {
        #region Construct

        /// <summary>
        /// 构造函数
        /// </summary>
        public PouVariableReference(IPou _source, IPou _target, ICsVar _variable)
        {
            this.source = _source;
            this.target = _target;
            this.variable = _variable;
            // Each new reference starts unvisited.
            this.isvisited = false;
            return;
        }

        #endregion

        #region Variables
        protected IPou source;
        protected IPou target;
        protected ICsVar variable;
        protected bool isvisited;
        #endregion

        #region Property
        /// <summary>
        /// 调用者
        /// </summary>
        public IPou Source { get { return source; } }
        /// <summary>
        /// 被调用者
        /// </summary>
        public IPou Target { get { return target; } }
        /// <summary>
        /// 源变量
        /// </summary>
        public ICsVar Variable { get { return variable; } }
        /// <summary>
        /// 是否已访问
        /// </summary>
        public bool IsVisited { get { return isvisited; } set { isvisited = value; } }
        #endregion
    }
}
