/*
 * Values are distinct powers of two, so Left|Up gives 5 and collides with no single direction.
 */
namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	public enum Enum_LadSpotDirection : int
	{
		/// <summary>無適切</summary>
		None = 0,
		/// <summary>へ移動する。</summary>
		Left = 1,
		/// <summary>へ移動する。</summary>
		Right = 2,
		/// <summary>へ移動する。</summary>
		Up = 4,
		/// <summary>へ移動する。</summary>
		Down = 8,
	}
}
