using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    /// <summary>
    /// データーグリッドコマンドのイベント引数です．
    /// </summary>
    public class MDataGridCommandEventArgs : EventArgs
    {


        /// <summary>
        /// Set only by the constructor. Of these args, only CanExecute in the derived class can
        /// change after creation.
        /// </summary>
        Enum_MUICommand e;
        int start;
        int count;

        /// <summary>
        /// コマンドの種類を取得します。
        /// </summary>
        public Enum_MUICommand E { get { return e; } }
        /// <summary>
        /// コマンドの開始要素を取得します。
        /// </summary>
        public int Start { get { return start; } }
        /// <summary>
        /// コマンドの選択された要素数を取得します。
        /// </summary>
        public int Count { get { return count; } }


        /// <summary>
        /// 新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_e"></param>
        /// <param name="_start"></param>
        /// <param name="_count"></param>
        public MDataGridCommandEventArgs(Enum_MUICommand _e, int _start, int _count)
        {
            e = _e;
            start = _start;
            count = _count;
        }


    }


    /// <summary>
    /// AddedRow, RemoveRowコマンドのイベント引数。
    /// </summary>
    public class MDataGridCommandCanExecuteEventArgs : MDataGridCommandEventArgs
    {


        /// <summary>
        /// Starts as true, so the command is allowed unless a handler sets CanExecute to false.
        /// </summary>
        bool canexecute;


        /// <summary>
        /// 新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_e"></param>
        /// <param name="_start"></param>
        /// <param name="_count"></param>
        public MDataGridCommandCanExecuteEventArgs(Enum_MUICommand _e, int _start, int _count) : base(_e, _start, _count) { canexecute = true; }


        /// <summary>
        /// コマンドを許可するかどうかを取得します。
        /// </summary>
        public bool CanExecute { get { return canexecute; } set { canexecute = value; } }


    }


}
