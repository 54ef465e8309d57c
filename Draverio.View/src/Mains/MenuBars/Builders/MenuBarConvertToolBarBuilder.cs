/*
 * Copies a menu bar tree into a toolbar tree by walking the menu nodes recursively and adding
 * toolbar nodes only where needed. Menu nodes whose E is Top, and nodes with no command or with an
 * IMCommand whose IsGroup is true, are flattened: their children are built straight into the
 * current toolbar node. A menu Group becomes a toolbar AddG unless the current toolbar node's E is
 * already Group. Any other node with a command becomes a toolbar AddO carrying that command, with
 * its own children built beneath it.
 */
using System;
using Draverio.Common.UI;
using Draverio.Common.UI.ToolBars;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// メニューバー描画ツリーからツールバー描画ツリーに変換するビルダー
    /// </summary>
    public class MenuBarConvertToolBarBuilder : IDisposable
    {
        /// <summary>
        /// ツリー構築
        /// </summary>
        /// <param name="tree0">メニューバー描画ツリー</param>
        /// <param name="tree1">ツールバー描画ツリー</param>
        public virtual void Build(MenuBarTree tree0,MToolBarTree tree1)
        {
            foreach(var child0 in tree0.Children)
            {
                switch (child0.E)
                {
                    case Enum_MenuBarTreeStatus.Top:
                        this.Build(child0, tree1);
                        break;
                    case Enum_MenuBarTreeStatus.Group:
                        switch (tree1.E)
                        {
                            case Enum_MToolBarTree.Group:
                                this.Build(child0, tree1);
                                break;
                            default:
                                var tree2 = tree1.AddG();
                                this.Build(child0, tree2);
                                break;
                        }
                        break;
                    default:
                        if(child0.Command == null)
                        {
                            this.Build(child0, tree1);
                        }
                        else if (child0.Command is IMCommand &&
                                ((IMCommand)child0.Command).IsGroup)
                        {
                            this.Build(child0, tree1);
                        }
                        else
                        {
                            // For example, a node that is neither Top nor Group, with the command
                            // Save and two such children with Save and SaveAs, becomes one toolbar
                            // AddO holding two toolbar AddO nodes.
                            var tree2 = tree1.AddO();
                            tree2.Command = child0.Command;
                            this.Build(child0, tree2);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// リソースを解放する
        /// </summary>
        public virtual void Dispose() { }
    }
}
