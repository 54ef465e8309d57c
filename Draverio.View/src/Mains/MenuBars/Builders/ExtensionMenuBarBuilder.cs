/*
 * Turns an IExtensionMenu supplied at construction into MenuBarTree nodes. Build adds one AddG
 * node for the root menu, then BuildFrom walks the children depth first, giving each one a node
 * whose Command comes from MCommand.Get and recursing into it, so the node tree mirrors the
 * extension menu's shape. After Dispose the root is cleared and Build adds nothing.
 */
using Draverio.Common.UI;
using Draverio.Extensions.Interfaces;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// 外部機能拡張のメニューバー描画ツリー構築クラス
    /// </summary>
    public class ExtensionMenuBarBuilder
    : MenuBarBuilder
    {
        /// <summary>
        /// Held until Dispose; Build checks it for null before use, so a builder constructed with
        /// null, or one already disposed, adds no nodes.
        /// </summary>
        private IExtensionMenu rootmenu;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_rootmenu">外部機能拡張のメニューバー描画ツリー構築用データ</param>
        public ExtensionMenuBarBuilder(IExtensionMenu _rootmenu)
        {
            this.rootmenu = _rootmenu;
        }
        /// <summary>
        /// リソースを解放する
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Clearing the field after the base Dispose makes later Build calls return at the null
            // check, and makes RootMenu return null.
            this.rootmenu = null;
        }

        /// <summary>
        /// ルートメニュー
        /// </summary>
        public IExtensionMenu RootMenu
        {
            get { return this.rootmenu; }
        }

        /// <summary>
        /// ツリー構築
        /// </summary>
        /// <param name="tree">ツリー構築用ビルダ</param>
        public override void Build(MenuBarTree tree)
        {
            // With no root menu, not even the top AddG node is added.
            if (this.rootmenu == null)
            {
                return;
            }

            var mtree = tree.AddG();
            // The root menu's own command labels the top node, and its children are filled in by
            // BuildFrom rather than here.
            mtree.Command = MCommand.Get(this.rootmenu.Command);

            this.BuildFrom(mtree, this.rootmenu);
        }

        protected void BuildFrom(MenuBarTree tree, IExtensionMenu menu)
        {
            // Recursion ends at menus whose Children yields nothing, and depth follows the
            // extension menu's nesting with no limit in this code.
            foreach (var m in menu.Children)
            {
                MenuBarTree mtree = null;

                // Tab, Group and Vertical become AddG nodes; every other kind
                // becomes an AddO node.
                switch (m.E)
                {
                    case Enum_ExtensionMenu.Tab:
                    case Enum_ExtensionMenu.Group:
                    case Enum_ExtensionMenu.Vertical:
                        mtree = tree.AddG();
                        break;
                    default:
                        mtree = tree.AddO();
                        break;
                }

                mtree.Command = MCommand.Get(m.Command);

                this.BuildFrom(mtree, m);
            }
        }
    }
}
