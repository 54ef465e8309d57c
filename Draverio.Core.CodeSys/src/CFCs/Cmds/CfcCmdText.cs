/*
 * Changes the text of one CFC object: the Name of a rect, or the Text of an input, output or jump.
 * For those kinds it sets the new string and queues a redraw through App.MW.DispatcherInvoke, and
 * Undo puts back the text read at construction. A rect is replaced instead when its new name
 * parses as an operator or names a POU, or when it already had an operator or called POU. In that
 * case a clone with the new name and operator or POU is inserted in place of the old rect, with
 * its pins rewired by position. That path returns the result of the command group's Redo rather
 * than this command.
 */
using System.Linq;

using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// CFC文字列入力コマンド
    /// </summary>
    public class CfcCmdText : PouCmd
    {
        /// <summary>
        /// 対象変数
        /// </summary>
        protected PouCfcObject editobject;

        /// <summary>
        /// 変更前の文字列
        /// </summary>
        protected string oldtext;

        /// <summary>
        /// 変更後の文字列
        /// </summary>
        protected string newtext;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pou">POU</param>
        /// <param name="_editobject">変更対象変数</param>
        /// <param name="_newtext">変更後文字</param>
        public CfcCmdText( Pou _pou , PouCfcObject _editobject , string _newtext )
            : base( _pou )
        {
            this.editobject = _editobject;
            this.newtext = _newtext;


            // 四角形の場合
            if( this.editobject is PouCfcRect )
            {
                // oldtext is read here, when the command is built, so Undo restores the text from
                // before Redo. For an object of any other type it stays null, and Redo and Undo
                // leave the object unchanged.
                this.oldtext = ( this.editobject as PouCfcRect ).Name;
            }
            else if( this.editobject is PouCfcInput )
            {
                this.oldtext = ( this.editobject as PouCfcInput ).Text;
            }
            else if( this.editobject is PouCfcOutput )
            {
                this.oldtext = ( this.editobject as PouCfcOutput ).Text;
            }
            else if( this.editobject is PouCfcJump )
            {
                this.oldtext = ( this.editobject as PouCfcJump ).Text;
            }
        }


        /// <summary>
        /// 対象変数
        /// </summary>
        public PouCfcObject EditObject
        {
            get
            {
                return this.editobject;
            }
        }

        /// <summary>
        /// 変更前の文字列
        /// </summary>
        public string OldText
        {
            get
            {
                return this.oldtext;
            }
        }

        /// <summary>
        /// 変更後の文字列
        /// </summary>
        public string NewText
        {
            get
            {
                return this.newtext;
            }
        }


        /// <summary>
        /// オペレータの検出
        /// </summary>
        /// <param name="name">名前</param>
        /// <returns>検出結果</returns>
        public CsOperatorType FindOperator( string name )
        {
            // Redo treats a null result as meaning the name is not an operator.
            return CsOperatorType.Parse( name );
        }

        /// <summary>
        /// POU検出
        /// </summary>
        /// <param name="name">名前</param>
        /// <returns>検出結果</returns>
        public Pou FindPou( string name )
        {
            // Without a parent POU nothing can be looked up, so the result is null and the name
            // counts as not naming a POU.
            return ( this.parent == null ) ? null : (Pou)this.parent.FindPou( name );
        }

        /// <summary>
        /// 文字列変更（実行）
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Redo( )
        {
            // 四角形の場合
            if( this.editobject is PouCfcRect )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcRect;

                // 変更後の型を取得
                var oper = FindOperator( this.newtext );
                // Both lookups run, but when a name is both an operator and a POU, the operator
                // wins by the order of the branches below.
                var pou = FindPou( this.newtext );

                // 演算子を跨いで変更する場合
                if( oper != null || pou != null ||
                    editobj.Operator != null || editobj.CallPou != null )
                {
                    // 新規作成
                    var newobj = editobj.Clone( ) as PouCfcRect;
                    // The replacement path runs if the new name is an operator or POU, or if the
                    // old rect had one. Renaming a plain rect to another plain name skips it and
                    // only sets Name further down.
                    newobj.Name = this.newtext;


                    // 演算子の場合
                    if( oper != null )
                    {
                        // 演算子を新規作成
                        var newoper = new CsOperator( oper );

                        // 入力可能な場合
                        if( oper.EnableInputExtend == true )
                        {
                            // 入力引数数を取得
                            int count = newobj.Items.Where(
                                _item => _item.IsInput == true ).Count( );

                            // 過去の接続に従う
                            newoper.InputCount = System.Math.Max( newoper.InputCount , count );
                        }

                        // For an extensible operator, InputCount is raised to at least the number
                        // of input items on the clone, so the inputs already present keep a pin; a
                        // default of 2 with 3 inputs gives 3.
                        newobj.Operator = newoper;
                        newobj.CallPou = null;
                    }
                    else if( pou != null )
                    {
                        // In each branch exactly one of Operator and CallPou is set, or neither.
                        newobj.Operator = null;
                        newobj.CallPou = pou;
                    }
                    else
                    {
                        newobj.Operator = null;
                        // With neither an operator nor a POU, the clone becomes a plain rect
                        // carrying only the new name.
                        newobj.CallPou = null;
                    }


                    // 入出力引数のリストを作成
                    var oldinputs = new System.Collections.Generic.List<PouCfcArgument>( );
                    var oldoutputs = new System.Collections.Generic.List<PouCfcArgument>( );
                    var newinputs = new System.Collections.Generic.List<PouCfcArgument>( );
                    var newoutputs = new System.Collections.Generic.List<PouCfcArgument>( );
                    // Pins are split by IsOutput only, so any item that is not an output,
                    // including one that is neither input nor output, lands in the input list.
                    foreach( var item in editobj.Items )
                    {
                        if( item.IsOutput == true )
                        {
                            oldoutputs.Add( item );
                        }
                        else
                        {
                            oldinputs.Add( item );
                        }
                    }
                    // The new rect's items are split the same way, giving position-matched lists
                    // for the rewiring below.
                    foreach( var item in newobj.Items )
                    {
                        if( item.IsOutput == true )
                        {
                            newoutputs.Add( item );
                        }
                        else
                        {
                            newinputs.Add( item );
                        }
                    }


                    // コマンドのグループを作成
                    var cmds = new PouCmdGroup( this.parent );


                    // 四角形削除コマンドを追加
                    var cmd = new CfcCmdRemove(
                         this.parent ,
                         editobj );
                    // Removing the old rect through CfcCmdRemove cuts all its routes, and the
                    // loops below queue new ones on the clone's pins. Nothing runs until
                    // cmds.Redo, so the old pins' routes are still readable while those commands
                    // are built.
                    cmds.Items.Add( cmd );


                    // 四角形挿入コマンドを追加
                    var cmd2 = new CfcCmdInsert(
                         this.parent ,
                         newobj );
                    // The redraw of the new rect is requested while the group is still being
                    // built, before the rect is on the grid.
                    App.MW.DispatcherInvoke( newobj.InvalidateView );
                    cmd2.AddRow = true;
                    // The insert follows the removal in the group, so the clone takes the old
                    // rect's place only after that rect and its routes are gone.
                    cmds.Items.Add( cmd2 );


                    // 対応する入力引数の経路を走査
                    for( int inx = 0 ; inx < oldinputs.Count( ) ; inx++ )
                    {
                        // 同一に変更できない場合
                        if( inx >= newinputs.Count( ) )
                        {
                            // 処理を終わる
                            break;
                        }


                        // 取得
                        var sinput = oldinputs[inx];
                        // Inputs are matched by index, not by name, and pairing stops at the
                        // shorter list; with three old inputs and two new ones, the third input's
                        // wire is dropped.
                        var tinput = newinputs[inx];


                        // 出力に接続までの経路がある場合
                        if( sinput.Route != null )
                        {
                            // 経路挿入コマンドを追加
                            var cmd3 = new CfcCmdInsertRoute(
                                 this.parent ,
                                 sinput.Route.Source as PouCfcArgument ,
                                 tinput );
                            // sinput.Route.Source is read now, before CfcCmdRemove has cleared the
                            // route.
                            cmds.Items.Add( cmd3 );
                        }
                    }

                    // 対応する出力引数の経路を走査
                    for( int inx = 0 ; inx < oldoutputs.Count( ) ; inx++ )
                    {
                        // 同一に変更できない場合
                        if( inx >= newoutputs.Count( ) )
                        {
                            // 処理を終わる
                            break;
                        }


                        // 取得
                        var soutput = oldoutputs[inx];
                        // Outputs pair up the same way by index. Every target of an old output's
                        // route is reconnected to the new output at the same position, with one
                        // command per target.
                        var toutput = newoutputs[inx];


                        // 出力に接続までの経路がある場合
                        if( soutput.Route != null )
                        {
                            // 接続先を走査
                            for( int rx = 0 ; rx < soutput.Route.Count ; rx++ )
                            {
                                // 接続先をキャスト
                                var routetarget = soutput.Route[rx] as PouCfcRouteTarget;

                            // 経路挿入コマンドを追加
                            var cmd3 = new CfcCmdInsertRoute(
                                     this.parent ,
                                     toutput ,
                                     routetarget.Target );
                                // A fan-out to three targets therefore queues three insert
                                // commands.
                                cmds.Items.Add( cmd3 );
                            }
                        }
                    }


                    // コマンドを実行
                    return cmds.Redo( );
                }

                // 文字列を設定
                editobj.Name = this.newtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }
            else if( this.editobject is PouCfcInput )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcInput;

                // 文字列を設定
                editobj.Text = this.newtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }
            else if( this.editobject is PouCfcOutput )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcOutput;

                // 文字列を設定
                editobj.Text = this.newtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }
            else if( this.editobject is PouCfcJump )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcJump;

                // 文字列を設定
                editobj.Text = this.newtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }


            // 結果を返す
            return this;
        }
        /// <summary>
        /// 文字列の変更を戻す
        /// </summary>
        /// <returns>処理の実行したコマンド、空の場合は処理なし</returns>
        public override IPouCmd Undo( )
        {
            // 四角形の場合
            if( this.editobject is PouCfcRect )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcRect;

                // 文字列を設定
                editobj.Name = this.oldtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }
            else if( this.editobject is PouCfcInput )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcInput;

                // 文字列を設定
                editobj.Text = this.oldtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }
            else if( this.editobject is PouCfcOutput )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcOutput;

                // 文字列を設定
                editobj.Text = this.oldtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }
            else if( this.editobject is PouCfcJump )
            {
                // 変更前の型を取得
                var editobj = this.editobject as PouCfcJump;

                // 文字列を設定
                editobj.Text = this.oldtext;

                // 再描画
                App.MW.DispatcherInvoke( editobj.InvalidateView );

                // 結果を返す
                return this;
            }


            // 結果を返す
            return this;
        }
    }
}
