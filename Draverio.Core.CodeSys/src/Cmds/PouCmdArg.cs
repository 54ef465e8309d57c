/*
 * Changes a variable's text and can undo the change. The old text is read from the object when the
 * command is built, so the command must be constructed before the text changes. Redo writes the
 * new text and Undo writes the old one; each then refreshes the object's view and defers to the
 * base command.
 */
using Draverio.Common;

namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>变量修改命令</summary>
    public class PouCmdArg : PouCmd
    {
        // 构造:
        private PouArg obj = null;      // 修改对象
        private string oldtext = null;  // 变量旧值,在构造函数中初始化为obj.Text
        private string newtext = null;  // 变量新值
        public PouCmdArg(Pou _parent, PouArg _obj, string _text) : base(_parent)
        {
            obj = _obj;
            oldtext = obj.Text;
            newtext = _text;
        }
        /// <summary>修改对象</summary>
        public PouArg Obj { get { return obj; } }
        /// <summary>变量旧值,在构造函数中初始化为obj.Text</summary>
        public string OldText { get { return oldtext; } }
        /// <summary>变量新值</summary>
        public string NewText { get { return newtext; } }
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            obj.Text = newtext;
            // The view is invalidated after every write so the display follows the stored text.
            obj.InvalidateView();
            return base.Redo();
        }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            obj.Text = oldtext;
            obj.InvalidateView();
            return base.Undo();
        }
    }
}
