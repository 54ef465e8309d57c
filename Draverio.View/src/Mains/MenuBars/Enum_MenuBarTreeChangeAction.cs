namespace Draverio.View.Mains.MenuBars
{
	// 枚举类
	// 菜单栏树改变行为
	// 2024/6/29

	/// <summary>
	/// 菜单栏树改变行为
	/// </summary>
	public enum Enum_MenuBarTreeChangeAction
	{
		/// <summary>
		/// 插入
		/// </summary>
		Insert = 0,

		/// <summary>
		/// 删除
		/// </summary>
		Remove = 1,

		/// <summary>
		/// 重置
		/// </summary>
		Reset = 2,
	}

}
