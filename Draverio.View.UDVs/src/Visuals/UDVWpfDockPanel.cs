/*
 * Mirrors a dock-panel model, taken from DataContext, as WPF children. Each model object gets an
 * element from the root and is docked where the model says, or Left when the model gives no dock.
 * Swapping DataContext moves the collection-change subscription to the new model and rebuilds
 * everything. After that, adds and removes are patched in by index, a Reset notification rebuilds,
 * and a per-object listener re-applies a child's dock when it changes. Children must stay in the
 * model's order for the index patching to line up, and Dispose detaches from the model and turns
 * the handlers off by clearing root.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Visuals
{
    using Dock = System.Windows.Controls.Dock;

    /// <summary>
    /// UDVのドック表示
    /// </summary>
    public class UDVWpfDockPanel : DockPanel, IDisposable
    {

        // ルート
        private UDVWpfRoot root;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_root">ルート</param>
        public UDVWpfDockPanel(UDVWpfRoot _root)
        {
            root = _root;
        }


        /// <summary>
        /// 解放
        /// </summary>
        public void Dispose()
        {
            // DataContext is cleared while root is still set, so OnPropertyChanged unsubscribes
            // from the model and Reset empties the children. Only then is root nulled, which makes
            // Reset, OnPropertyChanged and OnCollectionChanged return early.
            DataContext = null;
            root = null;
        }


        /// <summary>
        /// 各要素を指定の物に変える
        /// </summary>
        public void Reset()
        {
            if (root == null) { return; }

            // 一旦削除
            foreach (var tmp in Children)
            {
                var uie = ((UDVWpfControl)tmp).DataContext as IUDVObject;
                // Per-child dock listeners are removed before clearing so that model objects no
                // longer shown stop calling back into this panel.
                if (uie != null) { UDVDockPanel.RemoveListener(uie, OnChildDockChanged); }
            }
            Children.Clear();

            // 指定の物に変える
            var sdp = DataContext as IUDVDockPanel;
            // Without a dock-panel model as DataContext, the panel stays empty.
            if (sdp == null) { return; }

            for (int i = 0; i < sdp.Count; i++)
            {
                var tmp = sdp[i];
                var elem = root.GetOrCreate(tmp);
                UDVDockPanel.AddListener(tmp, OnChildDockChanged);
                DockPanel.SetDock(elem, sdp.GetDock(tmp) ?? Dock.Left);
                // Elements are added in model order, so child i shows model item i, and the
                // index-based patching in OnCollectionChanged relies on this.
                Children.Add(elem);
            }
        }


        /// <summary>
        /// プロパティ変更時の処理(オーバーライド)
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            
            // ルートがnullなら処理を行わない
            if (root == null) { return; }

            // データコンテキスト変更時
            if (e.Property == DataContextProperty)
            {
                // 一旦削除
                var oindev = e.OldValue as IUDVDockPanel;
                // Unsubscribing from the previous model first keeps a single model feeding
                // OnCollectionChanged.
                if (oindev != null) { oindev.CollectionChanged -= OnCollectionChanged; }

                // 新しい物を接続
                var dsdev = e.NewValue as IUDVDockPanel;
                if (dsdev != null) { dsdev.CollectionChanged += OnCollectionChanged; }

                // リセット
                Reset();
            }
            
        }


        /// <summary>
        /// 子要素コレクション変化イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (root == null) { return; }

            // リセット処理
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset notification carries no item lists, so the panel is rebuilt from the
                // model.
                Reset();
                return;
            }

            // 各要素を変更
            var dsp = DataContext as IUDVDockPanel;
            if (dsp == null) { return; }

            // 削除
            if (e.OldItems != null)
            {
                foreach (var tmp in e.OldItems)
                {
                    UDVDockPanel.RemoveListener((IUDVObject)tmp, OnChildDockChanged);
                    // Every removed item is taken out at the same OldStartingIndex because each
                    // removal shifts the next child down. For two items removed from index 3,
                    // children 3 and 4 go.
                    Children.RemoveAt(e.OldStartingIndex);
                }
            }
            
            // 追加
            if (e.NewItems != null)
            {
                // New items are inserted back to front at NewStartingIndex so they end up in model
                // order: inserting [X, Y] at 1 puts Y at 1, then X at 1, giving X, Y.
                for (int i = e.NewItems.Count - 1; i >= 0; i--)
                {
                    // 子要素生成
                    var tmp = e.NewItems[i] as IUDVObject;
                    var elem = root.GetOrCreate(tmp);
                    UDVDockPanel.AddListener(tmp, OnChildDockChanged);
                    DockPanel.SetDock(elem, dsp.GetDock(tmp) ?? Dock.Left);
                    Children.Insert(e.NewStartingIndex, elem);
                }
            }
            
        }


        /// <summary>
        /// 子要素のドック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChildDockChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var tmp = sender as IUDVObject;
            if (tmp == null) { return; }
            var dp = DataContext as IUDVDockPanel;
            if (dp == null) { return; }
            // Re-applies the dock on the element the root returns for this object; a null dock
            // from the model again means Left.
            DockPanel.SetDock(root.GetOrCreate(tmp), dp.GetDock(tmp) ?? Dock.Left);
        }

    }
}
