/*
 * Describes one task over a ladder diagram, with a kind from Enum_LogicTaskLad, an ID, a unit and
 * optionally an ILadEA item. Unlike the FBD task, the unit and the item are passed in separately
 * rather than one being derived from the other.
 */
using System;

using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// 逻辑任务
    /// </summary>
    public class LogicTaskLad : IDisposable
    {
        private Enum_LogicTaskLad e;
        private ILadUnit unit;
        private ILadEA ea;
        private int id;

        /// <summary>
        /// 构造
        /// </summary>
        public LogicTaskLad(Enum_LogicTaskLad _e, ILadUnit _unit, int _id)
        {
            e = _e;
            unit = _unit;
            // Tasks built with a unit only carry no item, so EA reads null for them.
            ea = null;
            id = _id;
        }

        /// <summary>
        /// 构造
        /// </summary>
        public LogicTaskLad(Enum_LogicTaskLad _e, ILadUnit _unit, ILadEA _ea, int _id)
        {
            e = _e;
            unit = _unit;
            ea = _ea;
            id = _id;
        }

        public void Dispose()
        {
            // Only the unit reference is released; E, ID and EA keep their values.
            unit = null;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public Enum_LogicTaskLad E
        {
            get
            {
                return e;
            }
        }

        /// <summary>
        /// 单元
        /// </summary>
        public ILadUnit Unit
        {
            get
            {
                return unit;
            }
        }

        /// <summary>
        /// 变量
        /// </summary>
        public ILadEA EA
        {
            get
            {
                return ea;
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return id;
            }
        }
    }
}
