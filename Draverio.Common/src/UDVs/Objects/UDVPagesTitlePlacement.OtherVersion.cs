/*
 * Lists the four sides where page titles can be placed, with Top as 0.
 */
namespace Draverio.Common.UDVs.Objects
{
	public enum UDVPagesTitlePlacement
	{
		Top,
		Left,
		Bottom,
		Right,
	}

}
