/*
 * Moves one CFC object to the absolute cell (x, y) as a single command group. Every route on its
 * arguments is queued for removal, and the grid is enlarged by doubling if the object's new extent
 * passes an edge. A CfcCmdMove2 then shifts the object by the difference from its current
 * position, and the same routes are queued for reinsertion. All commands are built first and run
 * together by cmds.Redo, so both route loops read arg.Route before any removal has changed it.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFC移動コマンド
    /// </summary>
    public class CfcCmdMove : PouCmd
    {
        /// <summary>
        /// 移動対象
        /// </summary>
        protected PouCfcObject moveobject;

        /// <summary>
        /// 移動先座標
        /// </summary>
        protected int x;

        /// <summary>
        /// 移動先座標
        /// </summary>
        protected int y;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_moveobject">移動対象</param>
        /// <param name="_x">移動先座標</param>
        /// <param name="_y">移動先座標</param>
        public CfcCmdMove( Pou _pou , PouCfcObject _moveobject , int _x , int _y )
            : base( _pou )
        {
            this.moveobject = _moveobject;
            this.x = _x;
            this.y = _y;
        }

        /// <summary>
        /// 移動対象
        /// </summary>
        public PouCfcObject MoveObject
        {
            get
            {
                return this.moveobject;
            }
        }

        /// <summary>
        /// 移動先座標
        /// </summary>
        public int X
        {
            get
            {
                return this.x;
            }
        }

        /// <summary>
        /// 移動先座標
        /// </summary>
        public int Y
        {
            get
            {
                return this.y;
            }
        }


        /// <summary>
        /// 移動の実行
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Redo( )
        {
            // 移動先位置を計算
            int newright = this.x + this.moveobject.Width;
            // newright and newbottom are the first column and row past the object at its
            // destination; an object of Width 4 moved to x 30 gives a newright of 34.
            int newbottom = this.y + this.moveobject.Height;


            // 経路をリムーブするコマンドを作成
            var cmds = new PouCmdGroup( this.parent );
            foreach( var arg in this.moveobject.GetArguments( ) )
            {
                // An argument without a route produces no command in either loop.
                if( arg.Route != null )
                {
                    // An output's route can fan out to many targets and CfcCmdRemoveRoute detaches
                    // one target per call, so one command is queued per target. An input is the
                    // single target of its source's route, so one command covers it.
                    if( arg.IsOutput == true )
                    {
                        // 接続先が複数ありますので、
                        // 一つでも残ります

                        // 接続先を走査
                        for( int inx = 0 ; inx < arg.Route.Count ; inx++ )
                        {
                            // 取得
                            var target = arg.Route[inx] as PouCfcRouteTarget;

                            // ライン外しコマンドを追加
                            var cmd = new CfcCmdRemoveRoute(
                                 this.parent ,
                                 (PouCfcArgument)arg ,
                                 target.Target );
                            cmds.Items.Add( cmd );
                        }
                    }
                    else
                    {
                        // ライン外しコマンドを追加
                        var cmd = new CfcCmdRemoveRoute(
                             this.parent ,
                             arg.Route.Source as PouCfcArgument ,
                             (PouCfcArgument)arg );
                        cmds.Items.Add( cmd );
                    }
                }
            }


            // 大きさを超える場合
            if( newright > this.parent.Cfc.Width || newbottom > this.parent.Cfc.Height )
            {
                // 大きさを計算
                int resizewidth = this.parent.Cfc.Width;
                int resizeheight = this.parent.Cfc.Height;
                // Each dimension doubles on its own until it holds the object. A Width of 32 with
                // newright 40 becomes 64, while a Height already large enough is passed through
                // unchanged; the grid never shrinks here.
                while( resizewidth < newright )
                {
                    resizewidth *= 2;
                }
                while( resizeheight < newbottom )
                {
                    resizeheight *= 2;
                }

                // 大きさ変更コマンドを追加
                var cmd = new CfcCmdResize(
                     this.parent ,
                     resizewidth ,
                     resizeheight );
                cmds.Items.Add( cmd );
            }


            // 移動コマンドを追加
            var cmd2 = new CfcCmdMove2(
                 this.parent ,
                 new PouCfcObject[] { this.moveobject } ,
                 this.x - this.moveobject.X ,
                 this.y - this.moveobject.Y );
            // The offset is taken from the object's position when the group is built, before
            // anything runs; moving from (2, 5) to (6, 5) gives (4, 0).
            cmds.Items.Add( cmd2 );


            // 経路を作るコマンドを作成
            foreach( var arg in this.moveobject.GetArguments( ) )
            {
                // Reinsertion mirrors the removal loop connection for connection, so each route is
                // restored between the same arguments once the object sits at its new cell.
                if( arg.Route != null )
                {
                    if( arg.IsOutput == true )
                    {
                        // 接続先が複数ありますので、
                        // 一つでも残ります

                        // 接続先を走査
                        for( int inx = 0 ; inx < arg.Route.Count ; inx++ )
                        {
                            // 取得
                            var target = arg.Route[inx] as PouCfcRouteTarget;

                            // ライン挿入コマンドを追加
                            var cmd = new CfcCmdInsertRoute(
                                 this.parent ,
                                 (PouCfcArgument)arg ,
                                 target.Target );
                            cmds.Items.Add( cmd );
                        }
                    }
                    else
                    {
                        // ライン挿入コマンドを追加
                        var cmd = new CfcCmdInsertRoute(
                             this.parent ,
                             arg.Route.Source as PouCfcArgument ,
                             (PouCfcArgument)arg );
                        cmds.Items.Add( cmd );
                    }
                }
            }


            // 結果を返す
            return cmds.Redo( );
        }
    }
}
