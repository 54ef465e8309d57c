/*
 * Declares the styling a paragraph provider exposes, namely border pen, background, margin,
 * padding, corner radius, font and colour, where nullable values may be absent. Also declares a
 * measuring strategy enumeration.
 */
namespace Draverio.MarkDown.View.Booster
{
	/// <summary>
	/// 描述段落内边距样式信息。
	/// </summary>
	public interface IProvider_MDVParagraph
	{
		System.Windows.Media.Pen BorderPen { get; }

		System.Windows.Media.Brush Background { get; }

		System.Windows.Thickness? Margin { get; }

		System.Windows.Thickness? Padding { get; }

		System.Windows.CornerRadius? CornerRadius { get; }

		string TextFont { get; }

		System.Windows.Media.Color? TextColor { get; }
	}

	public enum MDVMeasureStrategy
	{
		Default=0x0,
		FirstChildClosed=0x1,
		LastChildClosed=0x2,
	}
}
