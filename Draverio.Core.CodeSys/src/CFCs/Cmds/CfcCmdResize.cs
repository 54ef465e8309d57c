using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFCページサイズ変更コマンド
    /// </summary>
    public class CfcCmdResize : PouCmd
    {
        /// <summary>
        /// 変更前の大きさ
        /// </summary>
        protected int oldwidth;

        /// <summary>
        /// 変更前の大きさ
        /// </summary>
        protected int oldheight;


        /// <summary>
        /// 変更後の大きさ
        /// </summary>
        protected int newwidth;

        /// <summary>
        /// 変更後の大きさ
        /// </summary>
        protected int newheight;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_newwidth">変更後サイズ</param>
        /// <param name="_newheight">変更後サイズ</param>
        public CfcCmdResize( Pou _pou , int _newwidth , int _newheight )
            : base( _pou )
        {
            // The old size is read when the command is built, not when it runs, so the command
            // must be created right before it runs.
            this.oldwidth = _pou.Cfc.Width;
            this.oldheight = _pou.Cfc.Height;

            this.newwidth = _newwidth;
            this.newheight = _newheight;
        }


        /// <summary>
        /// 変更前の大きさ
        /// </summary>
        public int OldWidth
        {
            get
            {
                return this.oldwidth;
            }
        }

        /// <summary>
        /// 変更前の大きさ
        /// </summary>
        public int OldHeight
        {
            get
            {
                return this.oldheight;
            }
        }

        /// <summary>
        /// 変更後の大きさ
        /// </summary>
        public int NewWidth
        {
            get
            {
                return this.newwidth;
            }
        }

        /// <summary>
        /// 変更後の大きさ
        /// </summary>
        public int NewHeight
        {
            get
            {
                return this.newheight;
            }
        }


        /// <summary>
        /// 大きさ変更の実行
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Redo( )
        {
            // サイズ変更
            this.parent.Cfc.Resize(
                this.newwidth ,
                this.newheight );

            // 結果を返す
            return this;
        }
        /// <summary>
        /// 大きさ変更の元に戻す
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Undo( )
        {
            // サイズ変更
            this.parent.Cfc.Resize(
                this.oldwidth ,
                this.oldheight );

            // 結果を返す
            return this;
        }
    }
}
