/*
 * Opens height blank rows in a CFC grid by pushing objects down, and builds one command group that
 * Redo runs at once. Redo first seeds the move set with objects that overlap columns startx to
 * endx and whose rows include starty. It then keeps adding any object lying height rows below a
 * cell of an object already in the set, since the shift would land on it. Routes touching moved
 * arguments are queued for removal, followed by an optional resize, a CfcCmdMove2 by (0, height)
 * and the routes' reinsertion. A per-run tick written into Tick1 marks collected objects and
 * arguments so none is added twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFC行挿入コマンド
    /// </summary>
    public class CfcCmdInsertRow : PouCmd
    {
        /// <summary>
        /// 行番号
        /// </summary>
        protected int starty;

        /// <summary>
        /// 位置X左
        /// </summary>
        protected int startx;

        /// <summary>
        /// 位置X右
        /// </summary>
        protected int endx;

        /// <summary>
        /// 桁数
        /// </summary>
        protected int height;

        /// <summary>
        /// 処理済みフラグ生成用のTick
        /// </summary>
        protected int tick = App.MC.CreateTick();

        /// <summary>
        /// 経路リスト
        /// </summary>
        protected List<PouCfcArgument> routes = new List<PouCfcArgument>( );

        /// <summary>
        /// 移動リスト
        /// </summary>
        protected List<PouCfcObject> moves = new List<PouCfcObject>( );

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_starty">行番号</param>
        /// <param name="_height">桁数</param>
        public CfcCmdInsertRow( Pou _pou , int _starty , int _height )
            : base( _pou )
        {
            this.starty = _starty;
            this.startx = 0;
            // The full-width form spans every column because endx is inclusive: a grid 40 wide
            // gives startx 0 and endx 39, read from the CFC's width when the command is built.
            this.endx = parent.Cfc.Width - 1;
            this.height = _height;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_starty">行番号</param>
        /// <param name="_height">桁数</param>
        /// <param name="_startx">位置X左</param>
        /// <param name="_endx">位置X右</param>
        public CfcCmdInsertRow( Pou _pou , int _starty , int _height , int _startx , int _endx )
            : base( _pou )
        {
            // Columns startx to endx are both inclusive, and WillMove tests overlap against this
            // closed range.
            this.starty = _starty;
            this.startx = _startx;
            this.endx = _endx;
            this.height = _height;
        }

        /// <summary>
        /// 行番号
        /// </summary>
        public int StartY
        {
            get
            {
                return this.starty;
            }
        }

        /// <summary>
        /// 位置X左
        /// </summary>
        public int StartX
        {
            get
            {
                return this.startx;
            }
        }

        /// <summary>
        /// 位置X右
        /// </summary>
        public int EndX
        {
            get
            {
                return this.endx;
            }
        }

        /// <summary>
        /// 桁数
        /// </summary>
        public int Height
        {
            get
            {
                return this.height;
            }
        }


        /// <summary>
        /// オブジェクトが移動対象かどうかを確認
        /// </summary>
        /// <param name="obj">対象オブジェクト</param>
        /// <returns>判定結果</returns>
        protected bool WillMove( PouCfcObject obj )
        {
            // オブジェクトが空の場合
            if( obj == null )
            {
                // 判定：誤り（対象外）
                return false;
            }

            // オブジェクトが指定位置より右に存在する場合
            if( obj.X > this.endx )
            {
                // 判定：誤り（対象外）
                return false;
            }

            // オブジェクトが指定位置より左に存在する場合
            if( obj.X + obj.Width - 1 < this.startx )
            {
                // 判定：誤り（対象外）
                return false;
            }

            // オブジェクトが指定位置より下に存在する場合
            if( obj.Y > this.starty )
            {
                // 判定：誤り（対象外）
                return false;
            }

            // オブジェクトが指定位置より上に存在する場合
            if( obj.Y + obj.Height - 1 < this.starty )
            {
                // 判定：誤り（対象でない）
                return false;
            }

            // 判定：正しい（対象）
            return true;
        }

        /// <summary>
        /// オブジェクトに接続する経路をリストに追加
        /// </summary>
        /// <param name="route">対象オブジェクト</param>
        protected void TryAdd( PouCfcRoute route )
        {
            // 接続先を走査
            for( int inx = 0 ; inx < route.Count ; inx++ )
            {
                // 接続先が未処理の場合
                if( route[inx].Target.Tick1 != this.tick )
                {
                    // 処理対象にマーク
                    route[inx].Target.Tick1 = this.tick;

                    // リストに追加
                    this.routes.Add( route[inx].Target as PouCfcArgument );
                }
            }
        }

        /// <summary>
        /// 入力引数に接続する経路をリストに追加
        /// </summary>
        /// <param name="arg">対象入力引数</param>
        protected void TryAdd( PouCfcArgument arg )
        {
            // 対象接続経路が空の場合（実在しない）
            if( arg == null )
            {
                // 処理なし
                return;
            }
            // An argument with no route contributes nothing here, and the landing-cell check below
            // is skipped for it as well.
            if( arg.Route == null )
            {
                // 処理なし
                return;
            }

            // The routes list holds the target side of each connection. An input argument is
            // itself a target, so it is added directly, while an output adds every target of its
            // fan-out route.
            if( arg.IsInput == true )
            {
                // 入力側から取得 ==============================

                // 対象接続経路が未処理の場合
                if( arg.Tick1 != this.tick )
                {
                    // 処理対象にマーク
                    arg.Tick1 = this.tick;

                    // リストに追加
                    this.routes.Add( arg );
                }
            }
            else if( arg.IsOutput == true )
            {
                // 出力側から取得 ==============================

                // 追加
                var output = arg.Route as PouCfcRoute;
                this.TryAdd( output );
            }


            // 縦接続先を取得
            int x = arg.Parent.X + arg.X;
            // x and y are the grid cell the argument will occupy after the shift, since no object
            // has moved yet; an argument at parent (5, 10) with offset (0, 2) and height 3 gives
            // (5, 15).
            int y = arg.Parent.Y + arg.Y + this.height;
            var oH = arg.Cfc.GetH( x , y );
            var oV = arg.Cfc.GetV( x , y );


            // A route drawn through that landing cell is collected as well, so it is removed
            // before the move and inserted again afterwards; GetH and GetV give the horizontal and
            // vertical occupant of the cell.
            if( oH is PouCfcRoute )
            {
                // 水平接続のリストを取得
                var RH = (PouCfcRoute) oH;

                // 追加
                this.TryAdd( RH );
            }

            if( oV is PouCfcRoute )
            {
                // 垂直接続のリストを取得
                var RV = (PouCfcRoute) oV;

                // 追加
                this.TryAdd( RV );
            }
        }


        /// <summary>
        /// オブジェクト挿入の実行
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Redo( )
        {
            // 初期化
            this.tick = App.MC.CreateTick( );
            // A fresh tick on every Redo makes the Tick1 marks from an earlier run stale, so a
            // Redo after Undo collects everything again instead of finding it already marked; the
            // lists are replaced for the same reason.
            this.routes = new List<PouCfcArgument>( );
            this.moves = new List<PouCfcObject>( );


            // 移動対象のオブジェクトを取得
            for( int y = this.starty ; y < this.starty + this.height ; y++ )
            {
                // Scanning every cell of the band finds each object touching it, but WillMove
                // keeps only those whose rows include starty and whose columns meet startx to
                // endx. For starty 10, an object on rows 8 to 11 is taken and one starting at row
                // 11 is not.
                for( int x = this.startx ; x <= this.endx ; x++ )
                {
                    // オブジェクトを取得
                    PouCfcObject o = this.parent.Cfc.GetO( x , y );

                    // 弾かれていない場合
                    if( o != null
                           && o.Tick1 != this.tick
                           && this.WillMove( o ) == true )
                    {
                        // 追加
                        o.Tick1 = this.tick;
                        // Setting Tick1 before adding keeps an object that fills several scanned
                        // cells from entering the list more than once.
                        this.moves.Add( o );
                    }
                }
            }


            // 選択先インデックス
            int moveinx = 0;

            // 対象オブジェクトを走査
            while( moveinx < this.moves.Count( ) )
            {
                // 対象オブジェクトを取得
                var m = this.moves[moveinx];

                // 対象オブジェクトの範囲を走査
                for( int x = m.X ; x < m.X + m.Width ; x++ )
                {
                    // Each cell of the object is probed height rows lower, where it will sit after
                    // the shift. Because the outer while rereads the list count, objects appended
                    // here are probed in turn, so the push cascades down through a stack.
                    for( int y = m.Y ; y < m.Y + m.Height ; y++ )
                    {
                        // 挿入行数だけ下のオブジェクトを取得して、未処理の場合
                        PouCfcObject m2 = this.parent.Cfc.GetO( x , y + this.height );
                        if( m2 != null && m2.Tick1 != this.tick )
                        {
                            // 追加
                            m2.Tick1 = this.tick;
                            this.moves.Add( m2 );
                        }
                    }
                }

                // インデックスをカウンタ
                moveinx++;
            }

            // 移動後の下端を初期化
            int bottom = 0;

            // 移動対象を走査
            for( int idx = 0 ; idx < this.moves.Count( ) ; idx++ )
            {
                // 移動対象を取得
                var move = this.moves[idx];

                // 移動後の下端を記録
                bottom = Math.Max( bottom , move.Y + move.Height + this.height );

                // 引数に接続する経路を追加
                foreach( PouCfcArgument arg in move.GetArguments( ) )
                {
                    // Every argument of every moved object is passed, so each connection into or
                    // out of a moved object is gathered once, whichever end is visited first.
                    this.TryAdd( arg );
                }
            }


            // 経路を外す
            var cmds = new PouCmdGroup( this.Parent );
            // All commands are only constructed here and run together by cmds.Redo at the end, so
            // r.Route is still intact when this loop and the reinsertion loop read its source.
            // Running each removal at once would clear r.Route before the insert commands were
            // built.
            foreach( var r in this.routes )
            {
                // 経路外しコマンドを追加
                var cmd = new CfcCmdRemoveRoute(
                     this.Parent ,
                     r.Route.Source as PouCfcArgument ,
                     r );
                cmds.Items.Add( cmd );
            }



            // 大きさを超える場合
            if( bottom > this.parent.Cfc.Height )
            {
                // 大きさを計算
                int resizeheight = this.parent.Cfc.Height;
                // The height doubles until it reaches bottom, the first row past the lowest moved
                // object. With Height 20 and an object at Y 16, Height 3 pushed by 2 rows, bottom
                // is 21 and the grid grows to 40; the width is kept.
                while( resizeheight < bottom )
                {
                    resizeheight *= 2;
                }

                // 大きさ変更コマンドを追加
                var cmd = new CfcCmdResize(
                     this.parent ,
                     this.parent.Cfc.Width ,
                     resizeheight );
                cmds.Items.Add( cmd );
            }



            // 移動対象を下に移動
            var cmd1 = new CfcCmdMove2(
                this.parent ,
                this.moves ,
                0 ,
                this.height );
            // One CfcCmdMove2 shifts the whole set together, after the removals and resize and
            // before the reinsertions in the group's order.
            cmds.Items.Add( cmd1 );


            // 経路をつける
            foreach( var r in this.routes )
            {
                // 経路挿入コマンドを追加
                var cmd = new CfcCmdInsertRoute(
                     this.Parent ,
                     r.Route.Source as PouCfcArgument ,
                     r );
                // Each collected connection is restored between the same source and target once
                // the objects sit in their new rows.
                cmds.Items.Add( cmd );
            }


            // 結果を返す
            return cmds.Redo( );
        }
    }
}
