/*
 * Shifts a fixed set of CFC objects by one offset (movex, movey) and back. Redo and Undo work in
 * three passes over the set: take every object off the grid, change every coordinate, then set
 * every object back. As a result, none is placed while another moved object still occupies, or has
 * yet to vacate, the cells it takes. It neither resizes the grid nor touches routes; the move and
 * row-insert commands queue those around it.
 */
using System.Collections.Generic;
using System.Linq;

using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFC移動コマンド２
    /// </summary>
    public class CfcCmdMove2 : PouCmd
    {
        /// <summary>
        /// 移動対象
        /// </summary>
        protected List<PouCfcObject> moves;

        /// <summary>
        /// X移動量
        /// </summary>
        protected int movex;

        /// <summary>
        /// Y移動量
        /// </summary>
        protected int movey;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_moves">移動対象</param>
        /// <param name="_movex">X移動量</param>
        /// <param name="_movey">Y移動量</param>
        public CfcCmdMove2( Pou _pou , IEnumerable<PouCfcObject> _moves , int _movex , int _movey )
            : base( _pou )
        {
            // ToList copies the objects into a list of its own, so the set this command undoes
            // stays fixed even if the caller's collection later changes.
            this.moves = _moves.ToList( );
            this.movex = _movex;
            this.movey = _movey;
        }

        /// <summary>
        /// 移動対象
        /// </summary>
        public IList<PouCfcObject> Moves
        {
            get
            {
                return this.moves;
            }
        }

        /// <summary>
        /// X移動量
        /// </summary>
        public int MoveX
        {
            get
            {
                return this.movex;
            }
        }

        /// <summary>
        /// Y移動量
        /// </summary>
        public int MoveY
        {
            get
            {
                return this.movey;
            }
        }


        /// <summary>
        /// 移動の実行
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Redo( )
        {
            // 移動対象のオブジェクトを予め外す
            foreach( var moveobject in this.moves )
            {
                // オブジェクトを外す
                this.parent.Cfc.Remove( moveobject );
            }


            // 移動対象のオブジェクトを移動させる
            foreach( var moveobject in this.moves )
            {
                // 移動させる
                moveobject.X += this.movex;
                // Offsets are relative: with movey 2 an object at Y 7 goes to Y 9, and Undo
                // subtracts the same amount to return it to 7.
                moveobject.Y += this.movey;
            }


            // 移動対象のオブジェクトをつけ直す
            foreach( var moveobject in this.moves )
            {
                // オブジェクトをつける
                this.parent.Cfc.Set( moveobject );
            }


            // 結果を返す
            return this;
        }
        /// <summary>
        /// 移動の元に戻す
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Undo( )
        {
            // 移動対象のオブジェクトを予め外す
            foreach( var moveobject in this.moves )
            {
                // オブジェクトを外す
                this.parent.Cfc.Remove( moveobject );
            }


            // 移動対象のオブジェクトを元の位置に戻す
            foreach( var moveobject in this.moves )
            {
                // 戻す
                moveobject.X -= this.movex;
                // Undo keeps the same remove, shift, set order, so the return trip has the same
                // placement guarantee.
                moveobject.Y -= this.movey;
            }


            // 移動対象のオブジェクトをつけ直す
            foreach( var moveobject in this.moves )
            {
                // オブジェクトをつける
                this.parent.Cfc.Set( moveobject );
            }


            // 結果を返す
            return this;
        }
    }
}
