/*
 * Renames a program unit's block name and can undo the rename. The constructor takes the parent
 * Pou from the unit's network and records the current name. Undo and Redo both go through Replace,
 * which writes a name and refreshes the unit's view. FindOperator looks a name up as an operator
 * type, and FindPou looks it up as a Pou through the parent.
 */
namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>程序单位名称修改命令</summary>
    public class PouCmdBlockName : PouCmd
    {
        // 构造:
        private PouUnit unit = null;     // 程序单位,*
        private string oldname = null;   // 程序单位名称,在构造函数中初始化为程序单位的名称
        private string newname = null;   // 程序单位名称,在构造函数中初始化为构造参数
        /// <summary>
        /// The null-conditional only protects the base argument; a null unit still fails on the
        /// next line's unit.BlockName.
        /// </summary>
        public PouCmdBlockName(PouUnit _unit, string _newname) : base(_unit?.Network?.Parent)
        {
            unit = _unit;
            oldname = unit.BlockName;
            newname = _newname;
        }
        /// <summary>程序单位</summary>
        public PouUnit Unit { get { return unit; } }
        /// <summary>程序单位名称旧值</summary>
        public string OldName { get { return oldname; } }
        /// <summary>程序单位名称新值</summary>
        public string NewName { get { return newname; } }
        public CsOperatorType FindOperator(string name) { return CsOperatorType.Parse(name); }
        /// <summary>
        /// Returns null when the command has no parent; the cast assumes that the parent's lookup
        /// yields a Pou.
        /// </summary>
        public Pou FindPou(string name) { return (Pou)parent?.FindPou(name); }
        // 重做撤消:
        protected Common.Programs.CodeSys.IPouCmd Replace(string name)
        {
            unit.BlockName = name;
            unit.InvalidateView();
            return this;
        }
        public override Common.Programs.CodeSys.IPouCmd Undo() { return Replace(oldname); }
        public override Common.Programs.CodeSys.IPouCmd Redo() { return Replace(newname); }
    }
}
