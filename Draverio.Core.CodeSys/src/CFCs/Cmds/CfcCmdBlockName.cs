/*
 * Renames a block as an undoable command. The constructor records the current BlockName of a
 * PouCfcRect, Redo writes the new name, and Undo writes the recorded name back; both then request
 * a redraw through MW.DispatcherInvoke. For any other PouCfcObject, Redo falls back to the base
 * PouCmd and Undo changes nothing.
 */
using System;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// ブロック名変更コマンドを表わします。
    /// </summary>
    public class CfcCmdBlockName
        : Core.CodeSys.Cmds.PouCmd
    {

        /// <summary>
        /// 編集対象のパネルオブジェクトを取得します。
        /// </summary>
        protected PouCfcObject editobject;

        /// <summary>
        /// 変更前の文字列を取得します。
        /// </summary>
        protected string oldtext;

        /// <summary>
        /// 変更後の文字列を取得します。
        /// </summary>
        protected string newtext;

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_editobject"></param>
        /// <param name="_newtext"></param>
        public CfcCmdBlockName(Pou _pou, PouCfcObject _editobject, string _newtext)
            : base(_pou)
        {
            editobject = _editobject;
            newtext = _newtext;
            // The old name is captured only for a PouCfcRect, once, at construction. For any other
            // object oldtext stays null.
            if (editobject is PouCfcRect)
            {
                oldtext = (editobject as PouCfcRect).BlockName;
            }
        }

        /// <summary>
        /// 編集対象のパネルオブジェクトを取得します。
        /// </summary>
        public PouCfcObject EditObject
        {
            get
            {
                return editobject;
            }
        }

        /// <summary>
        /// 変更前の文字列を取得します。
        /// </summary>
        public string OldText
        {
            get
            {
                return oldtext;
            }
        }

        /// <summary>
        /// 変更後の文字列を取得します。
        /// </summary>
        public string NewText
        {
            get
            {
                return newtext;
            }
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            if (editobject is PouCfcRect)
            {
                var o = editobject as PouCfcRect;
                // The new name is written before the redraw is requested, so the invalidated view
                // shows it.
                o.BlockName = newtext;
                // InvalidateView is handed to MW.DispatcherInvoke as an Action rather than being
                // called directly.
                Common.App.MW.DispatcherInvoke(new Action(o.InvalidateView));
                return this;
            }
            // Objects that are not a PouCfcRect have no block name to change here, so the call
            // goes to the base command.
            return base.Redo();
        }

        /// <summary>
        /// 処理を元に戻します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            if (editobject is PouCfcRect)
            {
                var o = editobject as PouCfcRect;
                // Restores the name captured by the constructor, then redraws the same way Redo
                // does.
                o.BlockName = oldtext;
                Common.App.MW.DispatcherInvoke(new Action(o.InvalidateView));
                return this;
            }
            // For an object that is not a PouCfcRect, Undo does nothing and returns this. Redo, by
            // contrast, goes to base.Redo in that case.
            return this;
        }

    }

}
