using Draverio.Common.UI;
using System;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// メニューバー描画ツリー構築クラス
    /// </summary>
    public abstract class MenuBarBuilder : IDisposable
    {
        /// <summary>
        /// ツリー構築
        /// </summary>
        /// <param name="tree">ツリー構築用ビルダ</param>
        public abstract void Build(MenuBarTree tree);
        /// <summary>
        /// リソースを解放する
        /// </summary>
        public virtual void Dispose(){ }
    }
}
