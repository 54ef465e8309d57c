/*
 * Declares the display model of a spot board. It holds its content (Core), animation, target
 * position and a Tick counter with an UpdateTick call. It reports the actual spot and board
 * rectangles, binds its core and creates new cores, and it raises ScrollCenter and ToolClick.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Common.Programs.STs;

namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	/// <summary>回路図エディタの付加設備図表示モデル</summary>
	public interface ILadSpotBoardView
	{
		/// <summary>表示内容</summary>
		ILadSpotBoardCore Core { get; set; }
		/// <summary>アニメ</summary>
		ILadSpotBoardAnim Anim { get; set; }
		/// <summary>位置</summary>
		ILadSpotBoardRectPosition RectPosition { get; set; }
		/// <summary>時間</summary>
		int Tick { get; set; }
		/// <summary>
		/// Upper value paired with Tick, as DashTickMax pairs with DashTick in IValDraggingObject.
		/// </summary>
		int TickMax { get; set; }
		/// <summary>ドラッグ中である。</summary>
		bool IsDragging { get; }
		/// <summary>端末を設定する。</summary>
		void BindingCore(Binding binding);
		/// <summary>実際の焦点位置を得る。</summary>
		Rect GetActualSpot();
		/// <summary>実際の板画像に係る境界Ｚｏｎｅを得る。</summary>
		Rect GetActualBoardZone();
		void UpdateTick();
		ILadSpotBoardCore CreateCore();

		event RoutedEventHandler ScrollCenter;
		event LadSpotBoardToolButtonClickEventHandler ToolClick;
	}
}
