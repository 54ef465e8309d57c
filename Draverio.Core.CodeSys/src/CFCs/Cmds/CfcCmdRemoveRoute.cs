/*
 * Detaches one connection from the CFC, identified by a source argument and one of its targets.
 * Execute looks up the source's route and the entry for that target. It returns without change
 * when the CFC, the route or the entry is missing, so removing an absent connection does nothing.
 * Otherwise it clears the target's route, takes the entry off the grid and out of the route's
 * target list. It then clears the source's route if no target is left, or sets the reduced route
 * back on the grid. Undo rebuilds the connection through CfcCmdInsertRoute.Execute.
 */
using System.Linq;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFCライン削除コマンド
    /// </summary>
    public class CfcCmdRemoveRoute : PouCmd
    {
        /// <summary>
        /// 接続元変数
        /// </summary>
        protected PouCfcArgument source;

        /// <summary>
        /// 接続先変数
        /// </summary>
        protected PouCfcArgument target;

        /// <summary>
        /// 処理の実行
        /// </summary>
        /// <param name="source">接続元変数</param>
        /// <param name="target">接続先変数</param>
        static public void Execute( PouCfcArgument source , PouCfcArgument target )
        {
            // CFCを取得
            var cfc = source.Cfc;

            // 空の場合
            if( cfc == null )
            {
                // 処理なし
                return;
            }

            // 経路を取得
            var route = source.Route as PouCfcRoute;

            // 経路が空の場合
            if( route == null )
            {
                // 処理なし
                return;
            }


            // 接続先を探す
            var routetarget = route.Targets.FirstOrDefault( _routetarget => _routetarget.Target == target );


            // 空の場合（実在しない）
            if( routetarget == null )
            {
                // 処理なし
                return;
            }

            // ターゲット変数に残る経路を切る
            target.Route = null;


            // 経路を外す
            cfc.Remove( routetarget );


            // 接続経路から接続先を削除
            route.Targets.Remove( routetarget );


            // 接続先が空の場合
            if( route.Targets.Count( ) == 0 )
            {
                // 経路を切る
                source.Route = null;
            }
            else
            {
                // 経路を更新
                cfc.Set( route );
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_source">接続元</param>
        /// <param name="_target">接続先</param>
        public CfcCmdRemoveRoute( Pou _pou , PouCfcArgument _source , PouCfcArgument _target )
            : base( _pou )
        {
            // Both arguments are stored rather than the route object, so Redo and Undo look the
            // route up afresh from source each time.
            this.source = _source;
            this.target = _target;
        }

        /// <summary>
        /// 接続元変数
        /// </summary>
        public PouCfcArgument Source
        {
            get
            {
                return this.source;
            }
        }

        /// <summary>
        /// 接続先変数
        /// </summary>
        public PouCfcArgument Target
        {
            get
            {
                return this.target;
            }
        }


        /// <summary>
        /// 経路削除の実行
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Redo( )
        {
            // 処理の実行
            Execute( this.source , this.target );

            // このコマンドを返す
            return this;
        }
        /// <summary>
        /// 経路削除の元に戻す
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Undo( )
        {
            // 処理の実行
            CfcCmdInsertRoute.Execute( this.source , this.target );

            // このコマンドを返す
            return this;
        }
    }
}
