/*
 * Describes one task over a function block diagram, with a kind from Enum_LogicTaskFbd, an ID, and
 * either a unit alone or a value together with the unit that owns it. Dispose releases the unit
 * and value references, while the kind and ID stay readable.
 */
using System;

using Draverio.Common.Programs.FBDs;

namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// 逻辑任务
    /// </summary>
    public class LogicTaskFbd : IDisposable
    {
        private Enum_LogicTaskFbd e;
        private IFbdUnit unit;
        private IFbdVal val;
        private int id;

        /// <summary>
        /// 构造
        /// </summary>
        public LogicTaskFbd(Enum_LogicTaskFbd _e, IFbdUnit _unit, int _id)
        {
            e = _e;
            unit = _unit;
            val = null;
            id = _id;
        }

        /// <summary>
        /// 构造
        /// </summary>
        public LogicTaskFbd(Enum_LogicTaskFbd _e, IFbdVal _val, int _id)
        {
            e = _e;
            // The unit is taken from the value's Parent, so Unit and Val stay consistent; a null
            // value gives a null unit instead of throwing.
            unit = _val == null ? null : _val.Parent;
            val = _val;
            id = _id;
        }

        public void Dispose()
        {
            unit = null;
            val = null;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public Enum_LogicTaskFbd E
        {
            get
            {
                return e;
            }
        }

        /// <summary>
        /// 单元
        /// </summary>
        public IFbdUnit Unit
        {
            get
            {
                return unit;
            }
        }

        /// <summary>
        /// 变量
        /// </summary>
        public IFbdVal Val
        {
            get
            {
                return val;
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
