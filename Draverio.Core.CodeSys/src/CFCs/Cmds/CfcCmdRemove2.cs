/*
 * Takes one CFC object off the grid and, unless it is an IPouCfcInput, also removes it from the
 * identifier registry. Undo reverses this in the opposite order, setting the object back on the
 * grid before registering it again. Routes are not touched; CfcCmdRemove cuts them before running
 * this command.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFC削除コマンド2
    /// </summary>
    public class CfcCmdRemove2 : PouCmd
    {
        /// <summary>
        /// 削除対象
        /// </summary>
        protected PouCfcObject removeobject;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_removeobject">削除対象</param>
        public CfcCmdRemove2( Pou _pou , PouCfcObject _removeobject )
            : base( _pou )
        {
            // The reference is kept, so Undo sets back the same object with the coordinates it had
            // when removed.
            this.removeobject = _removeobject;
        }

        /// <summary>
        /// 削除対象
        /// </summary>
        public PouCfcObject RemoveObject
        {
            get
            {
                return this.removeobject;
            }
        }


        /// <summary>
        /// 削除の実行
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Redo( )
        {
            // 削除対象が入力ではない場合
            if( this.removeobject is IPouCfcInput == false )
            {
                // 識別子から登録を外す
                this.parent.Cfc.IdenRemove( this.removeobject );
            }

            // オブジェクトを外す
            this.parent.Cfc.Remove( this.removeobject );

            // 自身を返す
            return this;
        }
        /// <summary>
        /// 削除の元に戻す
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Undo( )
        {
            // オブジェクトを挿入
            this.parent.Cfc.Set( this.removeobject );

            // 削除対象が入力ではない場合
            if( this.removeobject is IPouCfcInput == false )
            {
                // 識別子に登録し直す
                this.parent.Cfc.IdenRegist( this.removeobject );
            }

            // 自身を返す
            return this;
        }
    }
}
