/*
 * Bit flags for an image stamp's mouse state; Resize combines all four edge flags.
 */
using System.Windows;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown.ImageRedraws
{
	public enum Enum_MMDImageStampMouseStatus
	{
		None=0x0000,
		ResizeLeft=0x0001,
		ResizeRight=0x0002,
		ResizeTop=0x0004,
		ResizeBottom=0x0008,
		Resize=0x000F,
		IsMouseOver=0x0010,
		IsMouseCaptured=0x0020,
	}
}
