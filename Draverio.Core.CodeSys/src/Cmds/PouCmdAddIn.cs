/*
 * Records a command that adds an input pin to a Pou, keeping a clone of the caret that marks where
 * the pin goes.
 */
namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>添加输入参数引脚命令</summary>
    public class PouCmdAddIn : PouCmd
    {
        private PouCaret caret = null;  // 指示新输入引脚加入位置
        public PouCmdAddIn(Pou _parent, PouCaret _caret) : base(_parent) { caret = _caret.Clone(); }
        /// <summary>指示新输入引脚加入位置</summary>
        public PouCaret Caret { get { return caret; } }
    }
}
