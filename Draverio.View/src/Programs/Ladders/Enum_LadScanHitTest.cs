namespace Draverio.View.Programs.Ladders
{
	// 枚举类
	// 梯图基元扫射测试
	// 2024/3/30 - 2024/10/10 更名
	/// <summary>
	/// 梯图基元扫射测试
	/// </summary>
	public enum Enum_LadScanHitTest
	{
		/// <summary>
		/// 值
		/// </summary>
		Value = 0,

		/// <summary>
		/// 标号
		/// </summary>
		Label = 1,

		/// <summary>
		/// 模块
		/// </summary>
		Unit = 2,

		/// <summary>
		/// 模块名
		/// </summary>
		UnitName = 3,

		/// <summary>
		/// 模块附加
		/// </summary>
		UnitExtra = 4,

		/// <summary>
		/// 逻辑中心点
		/// </summary>
		LogicCenter = 5,

		/// <summary>
		/// 连接引脚
		/// </summary>
		LinkPin = 6,
	}
}
