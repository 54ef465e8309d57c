/*
 * Displays the group children of a bound toolbar tree as group views in a stack panel, laid out
 * horizontally or vertically. Setting Tree subscribes to that tree's Changed event and rebuilds
 * the panel. After that, Add and Remove events for direct group children insert or remove the
 * matching group view at the same position in both ui_groups and the panel, and a Reset event on
 * the root rebuilds everything. Group views are pooled in an object heap whose hooks attach this
 * toolbar on allocation and detach parent and tree on free. Config is applied to the groups when
 * the control becomes visible and on theme changes while it stays visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Draverio.Common.Collection;
using Draverio.Common.UI.ToolBars;
using Draverio.Common.UI.Themes;

namespace Draverio.Common.UI
{
	/// <summary>ツールバー</summary>
	public class MToolBar : UserControl
	{
		/// <summary>スタックパネル</summary>
		private StackPanel stackpanel = new StackPanel();

		/// <summary>メニューバーのグループを取得する</summary>
		private List<MToolBarGroup> ui_groups = new List<MToolBarGroup>();

		/// <summary>拡張ボタンをクリックした際のサブメニューへの依存関係</summary>
		/// <remarks>対象のメニュー上には配置できないので、隠しておく</remarks>
		private ContextMenu submenu = new ContextMenu();

		/// <summary>ツールバーグループのヒープ</summary>
		internal ObjectHeap<MToolBarGroup> heap_tbgroups = new ObjectHeap<MToolBarGroup>();

		/// <summary>ボタンのヒープ</summary>
		internal ObjectHeap<MToolBarButton> heap_tbbuttons = new ObjectHeap<MToolBarButton>();

		/// <summary>ブラシを生成する</summary>
		public static readonly Brush Brush_Background = new LinearGradientBrush(new GradientStopCollection()
		{
			new GradientStop() { Color = Color.FromArgb(255, 202, 194, 209), Offset = 0d },
			new GradientStop() { Color = Color.FromArgb(255, 212, 204, 219), Offset = 0.3d },
			new GradientStop() { Color = Color.FromArgb(255, 224, 216, 229), Offset = 0.5d },
			new GradientStop() { Color = Color.FromArgb(255, 232, 225, 235), Offset = 0.75d },
			new GradientStop() { Color = Color.FromArgb(255, 242, 242, 242), Offset = 1d },
		}) { StartPoint = new Point(0d, 0d), EndPoint = new Point(0d, 1d) };

		/// <summary>ツリー要素</summary>
		public MToolBarTree Tree
		{
			get { return (MToolBarTree)GetValue(TreeProperty); }
			set { SetValue(TreeProperty, value); }
		}

		/// <summary>ツリー要素</summary>
		public static readonly DependencyProperty TreeProperty =
			DependencyProperty.Register(nameof(Tree), typeof(MToolBarTree), typeof(MToolBar), new PropertyMetadata(null, OnPropertyChanged_Tree));

		/// <summary>ツリー要素</summary>
		private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MToolBar)
				((MToolBar)d).OnTreeChanged(e);
		}

		/// <summary>ツリー要素</summary>
		protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
		{
			// The old tree is unhooked first so its later changes no longer reach this control.
			// Reset runs in every case, so setting Tree to null leaves the panel empty.
			if (e.OldValue is MToolBarTree)
			{
				var tree = (MToolBarTree)e.OldValue;
				tree.View = null;
				tree.Changed -= OnTreeNodeChanged;
			}
			if (e.NewValue is MToolBarTree)
			{
				var tree = (MToolBarTree)e.NewValue;
				tree.View = this;
				tree.Changed += OnTreeNodeChanged;
			}
			this.Reset();
			return;
		}

		/// <summary>ツリー要素の変更時</summary>
		private void OnTreeNodeChanged(object sender, MToolBarTreeChangedEventArgs e)
		{
			// 前回のグループからスペーサーを消す
			MToolBarGroup now;
			// The last-group flag is cleared before handling the change and set again at the end
			// on whichever group is last by then.
			if ((now = ui_groups.LastOrDefault()) != null)
				now.IsLast = false;

			// 要素が追加された時
			if (e.E == Enum_MTreeBarTreeChangedEvent.Add)
			{
				// これを対象にしない
				if (e.Tree.Parent != Tree)
					return;

				// 要素がグループでない
				if (e.Tree.E != Enum_MToolBarTree.Group)
					return;

				// 順番を取得
				int index = e.Tree.Parent.Children.TakeWhile(x => x != e.Tree).Count(x => x.E == Enum_MToolBarTree.Group);

				// 要素を追加
				var group = this.heap_tbgroups.Alloc();
				// index counts only the group siblings ahead of the new node, because ui_groups
				// and the panel hold only groups. For children [Group A, Button, Group B], adding
				// B gives index 1, placing it after A.
				group.Orientation = this.Orientation;
				group.Tree = e.Tree;

				// 反映する
				this.ui_groups.Insert(index, group);
				// One index serves both lists because the panel's children are exactly the groups
				// in ui_groups, in the same order.
				this.stackpanel.Children.Insert(index, group);
			}

			// 要素が削除された時
			else if (e.E == Enum_MTreeBarTreeChangedEvent.Remove)
			{
				// これを対象にしない
				if (e.Tree.Parent != Tree)
					return;

				// 要素がグループでない
				if (e.Tree.E != Enum_MToolBarTree.Group)
					return;

				// 順番を取得して削除する
				int index = this.ui_groups.FindIndex(x => x.Tree == e.Tree);
				// The index is looked up in ui_groups by tree, so non-group children of Tree do
				// not shift the positions.
				if (index < 0)
					return;
				// The view is taken out of both lists at the same position before it goes back to
				// the heap, so a freed group is never left on screen.
				var group = this.ui_groups[index];
				this.ui_groups.RemoveAt(index);
				this.stackpanel.Children.RemoveAt(index);
				this.heap_tbgroups.Free(group);
			}

			// 項目が変更された時
			else if (e.E == Enum_MTreeBarTreeChangedEvent.Reset)
			{
				// これを対象にしない
				if (e.Tree != Tree)
					return;

				// リセットする
				Reset();
			}

			// 新規のグループにスペーサーを追加する
			if ((now = ui_groups.LastOrDefault()) != null)
				now.IsLast = true;
			return;
		}

		/// <summary>オリエンテーションを取得・設定する</summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>オリエンテーションを取得・設定する</summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(MToolBar), new PropertyMetadata(Orientation.Horizontal, OnPropertyChanged_Orientation));

		/// <summary>オリエンテーションを取得・設定する</summary>
		private static void OnPropertyChanged_Orientation(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MToolBar)
				((MToolBar)d).OnOrientationChanged(e);
		}

		/// <summary>オリエンテーションの設定する</summary>
		protected virtual void OnOrientationChanged(DependencyPropertyChangedEventArgs e)
		{
			// Existing groups take the new orientation here. Groups created later copy it when
			// they are allocated.
			this.stackpanel.Orientation = this.Orientation;
			foreach (var a in ui_groups)
				a.Orientation = this.Orientation;
			return;
		}

		/// <summary>アイコンの大きさを取得・設定する</summary>
		public double IconSize
		{
			get { return (double)GetValue(IconSizeProperty); }
			set { SetValue(IconSizeProperty, value); }
		}

		/// <summary>アイコンの大きさを取得・設定する</summary>
		public static readonly DependencyProperty IconSizeProperty =
			DependencyProperty.Register(nameof(IconSize), typeof(double), typeof(MToolBar), new PropertyMetadata(24d));

		/// <summary>ツールバーを生成する</summary>
		public MToolBar()
		{
			// Every allocated group gets this toolbar as its root. Every freed group or button is
			// detached from its parent and tree, so a reused object carries no old state.
			this.heap_tbgroups.AfterAlloc += (sender, e) => e.Object.root = this;
			this.heap_tbgroups.BeforeFree += (sender, e) => { e.Object.ClearParent(); e.Object.Tree = null; };
			this.heap_tbbuttons.BeforeFree += (sender, e) => { e.Object.ClearParent(); e.Object.Tree = null; };

			// ビューを生成する
			this.stackpanel.Orientation = Orientation.Horizontal;
			this.Content = this.stackpanel;
			this.HighestOptimize(true);
		}

		/// <summary>メニューをリセットする</summary>
		private void Reset()
		{
			// The panel is emptied before the groups are freed, so no freed group stays displayed.
			this.stackpanel.Children.Clear();

			// メニューグループをクリアする
			foreach (var a in ui_groups)
			{
				a.Tree = null;
				this.heap_tbgroups.Free(a);
			}

			// 新しいメニューグループを登録する
			this.ui_groups = new List<MToolBarGroup>();
			if (Tree == null)
				return;
			// Only direct Group children become views, in tree order, which matches the positions
			// the Add path computes.
			foreach (var a in Tree.Children)
			{
				// グループ以外は登録しない
				if (a.E != Enum_MToolBarTree.Group)
					continue;

				// グループ追加
				var group = this.heap_tbgroups.Alloc();
				group.Orientation = Orientation;
				group.Tree = a;
				this.ui_groups.Add(group);
				this.stackpanel.Children.Add(group);
			}
			return;
		}

		/// <summary>拡張ボタンをクリックした際のサブメニューを開く</summary>
		public void OpenSubmenu(MToolBarTree t)
		{
			// サブメニューの口を最新化する
			UpdateSubmenu(t);
			// Placing the menu on this toolbar opens it relative to the toolbar rather than to the
			// clicked element.
			submenu.PlacementTarget = this;
			submenu.IsOpen = true;
		}

		/// <summary>メニューの内容を更新する</summary>
		protected void UpdateSubmenu(MToolBarTree t)
		{
			// The menu is rebuilt on each open. It has one item per child of t, bound to that
			// child's Command, and deeper levels are filled by the recursive overload.
			submenu.Items.Clear();
			foreach (var a in t.Children)
			{
				// メニューアイテムの構造体を生成する
				var item = new MenuItem();
				item.Command = a.Command;

				// サブメニューを生成する
				UpdateSubmenu(a, item);
				submenu.Items.Add(item);
			}
		}

		/// <summary>メニューの内容を更新する</summary>
		protected void UpdateSubmenu(MToolBarTree t, MenuItem mi)
		{
			// The recursion stops at nodes with no children, which leave the item with an empty
			// Items collection.
			mi.Items.Clear();
			foreach (var a in t.Children)
			{
				// メニューアイテムの構造体を生成する
				var item = new MenuItem();
				item.Command = a.Command;

				// サブメニューを生成する
				UpdateSubmenu(a, item);
				mi.Items.Add(item);
			}
		}

		/// <summary>環境設定を適用する</summary>
		public void ApplyConfig()
		{
			// Each current group applies the configuration itself.
			foreach (var a in ui_groups)
				a.ApplyConfig();
			return;
		}

		/// <summary>言語に設定する</summary>
		public void Lvlang()
		{
			// A full rebuild recreates every group view from the current tree.
			this.Reset();
			return;
		}

		/// <summary>プロパティ変更イベントのチェーン受付関数</summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			// 表示されたときの処理・隠された時の処理
			if (e.Property == IsVisibleProperty)
			{
				// 表示されたら
				if ((bool)e.OldValue == false && (bool)e.NewValue == true)
				{
					MUITheme.Changed += OnThemeChanged;
					this.ApplyConfig();
					return;
				}

				// 隠されたら
				MUITheme.Changed -= OnThemeChanged;
				return;
			}
		}

		/// <summary>テーマの変更時</summary>
		private void OnThemeChanged(object sender, EventArgs e)
		{
			// A theme change reapplies config through the same path used when the toolbar becomes
			// visible.
			this.ApplyConfig();
			return;
		}
	}
}
