/*
 * Declares breakpoint conditions on a bit state or a signal edge, where each condition object
 * exposes one enum kind.
 */
namespace Draverio.Common.Simulate.Breakpoints
{
	/// <summary>
	/// None is zero, so a default value means no condition is set.
	/// </summary>
	public enum Enum_BreakpointCondition
    {
		None = 0,
		On = 1,
		Off = 2,
		RisingEdge = 3,
		FallingEdge = 4,
		Edge = 5,
	}

	/// <summary>
	/// 自分を侵攻してよいか判断材料を読みに行く情報のリストを取得
	/// </summary>
	public interface IBreakpointCondition
	{
		Enum_BreakpointCondition E
		{
			get;
		}
		
	}
}
