/*
 * Inserts one object into a PouSequ at a fixed index and can undo the insertion. Redo inserts the
 * object and gives it the sequence's FromToLevel. Undo removes the object by reference, so the
 * index matters only when inserting.
 */
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Core.CodeSys.LDs;
using Draverio.Core.CodeSys.SFCs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdInsertBranch : PouCmd
    {
        // 构造:
        private PouObj obj = null;              // 并联对象,*
        private PouSequ place = null;           // 插入的位置,在构造函数中直接初始化为*指定
        /// <summary>
        /// This index must be valid for place.Insert on every Redo; Undo does not use it.
        /// </summary>
        private int index = -1;                 // 插入的下标(处于并联对象的Parent位置为判断条件)
        public PouCmdInsertBranch(Pou _parent, PouObj _obj, PouSequ _place, int _index) : base(_parent)
        {
            obj = _obj;
            place = _place;
            index = _index;
        }
        // 重做撤消:
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            place.Insert(index, obj);
            obj.FromToLevel = place.FromToLevel;
            return this;
        }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            place.Remove(obj);
            return this;
        }
    }
}
