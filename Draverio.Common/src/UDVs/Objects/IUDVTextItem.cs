/*
 * Declares one styled piece of text with a font size, a font family, flag-based style and a
 * foreground, and with content read from a string Getter value. GetTypeface and GetText return the
 * font face and the string. The three MakeSameStyle overloads accept a WPF Control, a TextBlock or
 * a TextElement. Clone returns a new item, and LoadCommon takes another item as its source.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Controls;
using Draverio.Common.Mains;
using System.Windows.Documents;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 文本对象。
	/// </summary>
	public interface IUDVTextItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region font size
		double FontSize { get; set; }
		#endregion
		#region font family
		FontFamily FontFamily { get; set; }
		#endregion
		#region font style
		/// <summary>
		/// FontStyle is the [Flags] UDVFontStyle, so Bold together with Italic is 1 | 2 = 3.
		/// </summary>
		UDVFontStyle FontStyle { get; set; }
		#endregion
		#region foreground
		Brush Foreground { get; set; }
		#endregion
		#region getter
		IUDVValue<string> Getter { get; set; }
		#endregion

		Typeface GetTypeface();
		string GetText();
		void MakeSameStyle(Control control);
		void MakeSameStyle(TextBlock textblock);
		void MakeSameStyle(TextElement textelement);
		IUDVTextItem Clone();
		void LoadCommon(IUDVTextItem item);
	}
}
