/*
 * Lists the page title styles: Tab, the default value 0, or Button.
 */
namespace Draverio.Common.UDVs.Objects
{
	public enum UDVPagesTitleStyle
	{
		Tab,
		Button,
	}
}
