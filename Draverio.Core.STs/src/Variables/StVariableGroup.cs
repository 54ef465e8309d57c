/*
 * Holds a block of declarations introduced by one variable keyword. It records the keyword's main
 * attribute, its constant, retain and persistent flags, and the declarations in order. StVariable
 * reads these flags from its group, so every variable in the group shares them. ForEach visits the
 * declarations but not the group itself.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个完整的变量描述分组。
    /// </summary>
    public class StVariableGroup : StObject, IStVariableGroup
    {

        private Enum_CsVar mainattribute;
        private Boolean isconstant;
        private Boolean isretain;
        private Boolean ispersistent;
        /// <summary>
        /// Declarations are kept in source order. The list is exposed live through Variables, so
        /// Count and the indexer reflect edits made there.
        /// </summary>
        private List<StVariableDeclear> variables;

        /// <summary>
        /// 获取或设置此变量声明关键字的主要属性。
        /// </summary>
        public Enum_CsVar MainAttribute
        {
            get
            {
                return mainattribute;
            }
            set
            {
                mainattribute = value;
            }
        }

        /// <summary>
        /// 获取或设置此变量声明关键字是否还包括了常数属性。
        /// </summary>
        public Boolean IsConstant
        {
            get
            {
                return isconstant;
            }
            set
            {
                isconstant = value;
            }
        }

        /// <summary>
        /// 获取或设置此变量声明关键字是否还包括了掉电保护属性。
        /// </summary>
        public Boolean IsRetain
        {
            get
            {
                return isretain;
            }
            set
            {
                isretain = value;
            }
        }

        /// <summary>
        /// 获取或设置此变量声明关键字是否还包括了掉电存盘属性。
        /// </summary>
        public Boolean IsPersistent
        {
            get
            {
                return ispersistent;
            }
            set
            {
                ispersistent = value;
            }
        }

        /// <summary>
        /// 获取此分组下的变量描述列的集合。
        /// </summary>
        public IList<StVariableDeclear> Variables
        {
            get
            {
                return variables;
            }
        }

        /// <summary>
        /// 获取此分组下变量列的个数。
        /// </summary>
        public Int32 Count
        {
            get
            {
                return variables.Count();
            }
        }

        /// <summary>
        /// 按照顺序获取对应顺序的变量声明列。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IStVariableDeclear this[Int32 id]
        {
            get
            {
                // Returns null for an index outside 0..Count-1 instead of throwing.
                if (id < 0 || id >= Count)
                    return null;
                return variables[id];
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StVariableGroup(IStCore _core) : base(_core)
        {
            // 初始化对象。
            variables = new List<StVariableDeclear>();
            // A new group defaults to InOut with every flag off until a caller sets the real
            // attributes.
            mainattribute = Enum_CsVar.InOut;
            isconstant = false;
            isretain = false;
            ispersistent = false;
        }

        /// <summary>
        /// 对此对象的所有下级对象执行指定的操作。
        /// </summary>
        /// <param name="action"></param>
        public override void ForEach(Action<IStObject> action)
        {
            // Unlike StPouObject.ForEach, this does not call the base traversal, so the action
            // reaches only the direct declarations and not the group. A null action is skipped by
            // the null-conditional call.
            foreach (StVariableDeclear dec in variables)
                action?.Invoke(dec);
        }
    }
}
