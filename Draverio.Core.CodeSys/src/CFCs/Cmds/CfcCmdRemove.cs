/*
 * Deletes one CFC object as a command group. For each argument with a route it queues a
 * CfcCmdRemoveRoute per connection: one for each target of an output, and one from the source for
 * an input. It then queues CfcCmdRemove2 to take the object off the grid, runs the group through
 * cmds.Redo and returns its result.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFC削除コマンド
    /// </summary>
    public class CfcCmdRemove : PouCmd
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
        public CfcCmdRemove( Pou _pou , PouCfcObject _removeobject )
            : base( _pou )
        {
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
            // コマンドの塊宣言
            var cmds = new PouCmdGroup( this.parent );


            // 削除対象の経路を切る必要があります
            foreach( var arg in this.removeobject.GetArguments( ) )
            {
                if( arg.Route != null )
                {
                    // One command per target is needed because CfcCmdRemoveRoute detaches a single
                    // target and clears the output's route only when its last target goes.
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
                        // For an input, the source is read from the route now, while the group is
                        // built and before any command has run.
                        cmds.Items.Add( cmd );
                    }
                }
            }


            // 単一削除コマンドを追加
            var cmd2 = new CfcCmdRemove2(
                this.parent ,
                this.removeobject );
            // Added last, so it runs after every route removal queued above.
            cmds.Items.Add( cmd2 );


            // 結果を返す
            return cmds.Redo( );
        }
    }
}
