/*
 * One frame image of the ladder view, keyed by its flag value and drawn into a rectangle.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.Programs.Ladders.ImageBooster
{
	public interface ILadViewFrameworkImage
	{
		Enum_LadViewFrameworkImage E { get; }
		ImageSource Source { get; }
		void Drawing(Rect rect);
	}
}
