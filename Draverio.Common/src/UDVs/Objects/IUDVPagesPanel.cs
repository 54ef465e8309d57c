/*
 * Declares a paged panel whose children each carry a title, read and written per child through
 * GetTitle and SetTitle. Title appearance comes from a style, a placement side, a text template, a
 * text layout and brushes for the unactive, mouse-over and selected states. IUDVPagesPanelReplace
 * extends the panel replacement entry with old and new titles and raises PropertyChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using Draverio.Common.Collection;
using Draverio.Common.UI;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 分页面板（百多）。
	/// </summary>
	public interface IUDVPagesPanel : IUDVPanel
	{
		string GetTitle(IUDVObject obj);
		void SetTitle(IUDVObject obj, string title);
		UDVPagesTitleStyle TitleStyle { get; set; }
		UDVPagesTitlePlacement TitlePlacement { get; set; }
		IUDVTextItem TitleTemplate { get; set; }
		IUDVText TitleLayout { get; set; }
		Brush UnactiveBackground { get; set; }
		Brush MouseOverBackground { get; set; }
		Brush SelectedBackground { get; set; }
		Brush SelectedForeground { get; set; }
		Brush SelectedFontBrush { get; set; }
	}

	public interface IUDVPagesPanelReplace : IUDVPanelReplace, INotifyPropertyChanged
	{
		string OldTitle { get; set; }
		string NewTitle { get; set; }
	}
}
