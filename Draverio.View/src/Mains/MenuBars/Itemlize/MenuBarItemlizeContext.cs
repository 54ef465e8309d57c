/*
 * Builds a WPF Menu from a MenuBarTree. Each child of the root becomes a top-level MenuItem bound
 * to its Command, and deeper nodes are nested or flattened according to their status. Create
 * reuses the given Menu, or makes a new one when it is null, and clears it before filling it.
 */
using System.Windows.Controls;

namespace Draverio.View.Mains.MenuBars.Itemlize
{
	public class MenuBarItemlizeContext
	{
		/// <summary>
		/// 菜单栏生成树
		/// </summary>
		private MenuBarTree root;
		/// <summary>
		/// 右键菜单
		/// </summary>
		private Menu menu;

		// ============================================================

		public MenuBarItemlizeContext(MenuBarTree _root, Menu _menu)
		{
			this.root = _root;
			this.menu = _menu;
		}

		/// <summary>
		/// 构造右键菜单主体
		/// </summary>
		/// <returns>右键菜单主体</returns>
		public Menu Create()
		{
			if (this.menu == null)
			{
				this.menu = new Menu();
			}
			_Create(menu, root);
			return menu;
		}

		protected void _Create(Menu menu, MenuBarTree tree)
		{
			menu.Items.Clear();
			foreach (MenuBarTree child in tree.Children)
			{
				MenuItem menuitem = new MenuItem();
				menuitem.Command = child.Command;
				_Create(menuitem, child);
				menu.Items.Add(menuitem);
			}
		}

		protected void _Create(MenuItem menuitem, MenuBarTree tree)
		{
			foreach (MenuBarTree child in tree.Children)
			{
				// One, ContextMenu and OneWithLastChildOccupied nodes become nested items. A
				// Group's items are inlined into the same submenu and followed by a Separator. Any
				// other status is inlined without a Separator.
				if (child.E == Enum_MenuBarTreeStatus.One
					|| child.E == Enum_MenuBarTreeStatus.ContextMenu
					|| child.E == Enum_MenuBarTreeStatus.OneWithLastChildOccupied)
				{
					MenuItem covered = new MenuItem();
					covered.Command = child.Command;
					_Create(covered, child);
					menuitem.Items.Add(covered);
				}
				else if (child.E == Enum_MenuBarTreeStatus.Group)
				{
					_Create(menuitem, child);
					{
						Separator covered = new Separator();
						menuitem.Items.Add(covered);
					}
				}
				else
				{
					_Create(menuitem, child);
				}
			}
		}
	}
}
