/*
 * Mirrors a grid model, taken from DataContext, as a WPF Grid. Each model object becomes a
 * root-supplied element, placed by the model's start row and column and their spans. Each model
 * row and column gets a definition sized by the model plus a line element, and the lines are kept
 * in rowlines and columnlines so they can be trimmed from the end. Switching DataContext moves
 * four subscriptions (property, collection, row size, column size) to the new model and rebuilds.
 * Afterwards, item adds and removes are patched by index, the size events adjust row and column
 * counts and sizes, and per-child listeners re-place an item when its span changes.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Visuals
{

    /// <summary>
    /// UDVのグリッド表示コントロール
    /// </summary>
    public class UDVWpfGrid : Grid, IDisposable
    {

        // ルート
        private UDVWpfRoot root;

        // ラインリスト
        private List<UDVWpfGridRowLine> rowlines;
        private List<UDVWpfGridColumnLine> columnlines;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_root">ルート</param>
        public UDVWpfGrid(UDVWpfRoot _root)
        {
            root = _root;
            rowlines = new List<UDVWpfGridRowLine>();
            columnlines = new List<UDVWpfGridColumnLine>();
        }


        /// <summary>
        /// 解放
        /// </summary>
        public void Dispose()
        {
            // Clearing DataContext first, while root is still set, unsubscribes the four model
            // events and lets Reset clear children, definitions and line lists. The lists are then
            // dropped and root nulled, so the handlers that check root stop early.
            DataContext = null;
            rowlines?.Clear();
            columnlines?.Clear();
            root = null;
            rowlines = null;
            columnlines = null;
        }


        /// <summary>
        /// 全ての要素をリセットする
        /// </summary>
        public void Reset()
        {
            if (root == null) { return; }

            // 要素の削除
            foreach (var tmp in Children)
            {
                // Children also hold row and column line elements, so only UDVWpfControl children
                // have span listeners to remove.
                if (tmp is UDVWpfControl)
                {
                    var uie = ((UDVWpfControl)tmp).DataContext as IUDVObject;
                    if (uie != null)
                    {
                        UDVGrid.RemoveRowSpanListener(uie, OnChildRowSpanChanged);
                        UDVGrid.RemoveColumnSpanListener(uie, OnChildColumnSpanChanged);
                    }
                }
            }
            Children.Clear();
            // Definitions and line lists are cleared together so that each definition keeps a
            // matching line at the same index.
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            rowlines.Clear();
            columnlines.Clear();

            // 要素をセット
            var udv = DataContext as IUDVGrid;
            if (udv == null) { return; }
            for (int i = 0; i < udv.Count; i++)
            {
                var tmp = udv[i];
                var elem = root.GetOrCreate(tmp);
                UDVGrid.AddRowSpanListener(tmp, OnChildRowSpanChanged);
                UDVGrid.AddColumnSpanListener(tmp, OnChildColumnSpanChanged);
                var row = udv.GetRow(tmp);
                var col = udv.GetColumn(tmp);
                // Item1 is the start and Item2 the span, so a row tuple (2, 3) puts the element in
                // rows 2 to 4.
                Grid.SetRow(elem, row.Item1);
                Grid.SetRowSpan(elem, row.Item2);
                Grid.SetColumn(elem, col.Item1);
                Grid.SetColumnSpan(elem, col.Item2);
                // Items are added before any line, so model item i is child i. Lines added later
                // are appended, which keeps every item ahead of the lines for the index patching
                // in OnCollectionChanged.
                Children.Add(elem);
            }

            // グリッドをセット
            for (int i = 0; i < udv.RowCount; i++)
            {
                var size = udv.GetRowSize(i);
                var def = new RowDefinition();
                var line = new UDVWpfGridRowLine(root);
                line.Grid = udv;
                line.Row = i;
                // Row i gets the model's size for i and a line bound to the same model and index.
                def.Height = size;
                RowDefinitions.Add(def);
                Children.Add(line);
                rowlines.Add(line);
            }
            for (int i = 0; i < udv.ColumnCount; i++)
            {
                var size = udv.GetColumnSize(i);
                var def = new ColumnDefinition();
                var line = new UDVWpfGridColumnLine(root);
                line.Grid = udv;
                line.Column = i;
                def.Width = size;
                ColumnDefinitions.Add(def);
                // Columns repeat the row pattern, and their lines follow all row lines in
                // Children.
                Children.Add(line);
                columnlines.Add(line);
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

            // コンテキスト変更時
            if (e.Property == DataContextProperty)
            {
                // 削除
                if (e.OldValue is IUDVGrid)
                {
                    // Handlers come off the old grid before the new one is attached, so a
                    // previously shown model stops calling into this control.
                    var uie = (IUDVGrid)e.OldValue;
                    uie.PropertyChanged -= OnGridPropertyChanged;
                    uie.CollectionChanged -= OnCollectionChanged;
                    uie.RowSizeChanged -= OnRowSizeChanged;
                    uie.ColumnSizeChanged -= OnColumnSizeChanged;
                }

                // セット
                if (e.NewValue is IUDVGrid)
                {
                    var uie = (IUDVGrid)e.NewValue;
                    uie.PropertyChanged += OnGridPropertyChanged;
                    uie.CollectionChanged += OnCollectionChanged;
                    uie.RowSizeChanged += OnRowSizeChanged;
                    uie.ColumnSizeChanged += OnColumnSizeChanged;
                }

                // リセット
                Reset();
            }

        }


        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnGridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// コレクション変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (root == null) { return; }

            // リセット処理
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset notification rebuilds everything, definitions and lines included.
                Reset();
                return;
            }

            // 要素を変更する
            var udv = DataContext as IUDVGrid;
            if (udv == null) { return; }
            
            // 削除した物をリストから削除
            if (e.OldItems != null)
            {
                foreach (IUDVObject tmp in e.OldItems)
                {
                    UDVGrid.RemoveRowSpanListener(tmp, OnChildRowSpanChanged);
                    UDVGrid.RemoveColumnSpanListener(tmp, OnChildColumnSpanChanged);
                    // Each removed item is taken out at OldStartingIndex, since every removal
                    // shifts the next item down to that index.
                    Children.RemoveAt(e.OldStartingIndex);
                }
            }

            // 追加した物をリストに挿入
            if (e.NewItems != null)
            {
                // Items are inserted back to front at NewStartingIndex, so inserting [X, Y] at 2
                // leaves X at 2 and Y at 3, still ahead of the line elements.
                for (int i = e.NewItems.Count - 1; i >= 0; i--)
                {
                    var tmp = e.NewItems[i] as IUDVObject;
                    var elem = root.GetOrCreate(tmp);
                    UDVGrid.AddRowSpanListener(tmp, OnChildRowSpanChanged);
                    UDVGrid.AddColumnSpanListener(tmp, OnChildColumnSpanChanged);
                    var row = udv.GetRow(tmp);
                    var col = udv.GetColumn(tmp);
                    // A null row or column tuple leaves that axis as the element already has it,
                    // which for a fresh element is row or column 0 with span 1.
                    if (row != null)
                    {
                        Grid.SetRow(elem, row.Item1);
                        Grid.SetRowSpan(elem, row.Item2);
                    }
                    if (col != null)
                    {
                        Grid.SetColumn(elem, col.Item1);
                        Grid.SetColumnSpan(elem, col.Item2);
                    }
                    Children.Insert(e.NewStartingIndex, elem);
                }
            }

        }


        /// <summary>
        /// 行サイズ変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnRowSizeChanged(object sender, UDVGridSizeChangedEventArgs e)
        {
            var udv = DataContext as IUDVGrid;
            if (udv == null) { return; }

            // 行定義を指定数にする
            while (RowDefinitions.Count > udv.RowCount)
            {
                // Surplus rows are removed from the end together with their line. For a RowCount
                // of 3 against 5 definitions, rows 4 and 3 go along with their lines.
                RowDefinitions.RemoveAt(RowDefinitions.Count - 1);
                Children.Remove(rowlines.LastOrDefault());
                rowlines.RemoveAt(rowlines.Count() - 1);
            }
            while (RowDefinitions.Count < udv.RowCount)
            {
                // Missing rows are appended with WPF's default height of one star and a line whose
                // Row is the index being added. For a RowCount of 5 against 3 definitions, rows 3
                // and 4 are created.
                var tmp = new UDVWpfGridRowLine(root);
                tmp.Grid = udv;
                tmp.Row = RowDefinitions.Count;
                RowDefinitions.Add(new RowDefinition());
                Children.Add(tmp);
                rowlines.Add(tmp);
            }

            // サイズセット
            if (e.Index < 0) { return; }
            if (e.Index >= RowDefinitions.Count) { return; }
            // Only the row at e.Index is resized, and only when that index is within the adjusted
            // range and NewSize has a value; other added rows keep the default height.
            if (e.NewSize.HasValue) { RowDefinitions[e.Index].Height = e.NewSize.Value; }
        }


        /// <summary>
        /// 列サイズ変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnColumnSizeChanged(object sender, UDVGridSizeChangedEventArgs e)
        {
            var udv = DataContext as IUDVGrid;
            if (udv == null) { return; }

            // 列定義を指定数にする
            while (ColumnDefinitions.Count > udv.ColumnCount)
            {
                // Columns follow the row rule: they are trimmed from the end or padded to
                // ColumnCount, then only the column at e.Index is resized, if it is in range.
                ColumnDefinitions.RemoveAt(ColumnDefinitions.Count - 1);
                Children.Remove(columnlines.LastOrDefault());
                columnlines.RemoveAt(columnlines.Count() - 1);
            }
            while (ColumnDefinitions.Count < udv.ColumnCount)
            {
                var tmp = new UDVWpfGridColumnLine(root);
                tmp.Grid = udv;
                tmp.Column = ColumnDefinitions.Count;
                ColumnDefinitions.Add(new ColumnDefinition());
                Children.Add(tmp);
                columnlines.Add(tmp);
            }

            // サイズセット
            if (e.Index < 0) { return; }
            if (e.Index >= ColumnDefinitions.Count) { return; }
            if (e.NewSize.HasValue) { ColumnDefinitions[e.Index].Width = e.NewSize.Value; }
        }


        /// <summary>
        /// 子要素の行スパン変化イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnChildRowSpanChanged(object sender, PropertyChangedEventArgs e)
        {
            var tmp = sender as IUDVObject;
            if (tmp == null) { return; }
            var udv = DataContext as IUDVGrid;
            if (udv == null) { return; }
            // Re-places the element the root returns for this object; a null row tuple leaves its
            // current placement.
            var elem = root.GetOrCreate(tmp);
            var row = udv.GetRow(tmp);
            if (row != null)
            {
                Grid.SetRow(elem, row.Item1);
                Grid.SetRowSpan(elem, row.Item2);
            }
        }


        /// <summary>
        /// 子要素の列スパン変化イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnChildColumnSpanChanged(object sender, PropertyChangedEventArgs e)
        {
            var tmp = sender as IUDVObject;
            if (tmp == null) { return; }
            var udv = DataContext as IUDVGrid;
            if (udv == null) { return; }
            // Same as the row case, but for the column start and span; a null column tuple changes
            // nothing.
            var elem = root.GetOrCreate(tmp);
            var col = udv.GetColumn(tmp);
            if (col != null)
            {
                Grid.SetColumn(elem, col.Item1);
                Grid.SetColumnSpan(elem, col.Item2);
            }
        }

    }
}
