using Enum_LadViewMouseStatus = Draverio.Common.Programs.Ladders.Enum_LadViewMouseStatus;
using Enum_LadViewKeyStatus = Draverio.Common.Programs.Ladders.Enum_LadViewKeyStatus;

using Enum_LadSpotBoardCore = Draverio.Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders.ImageBooster;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Smart7;
using Draverio.Common.Programs.FBDs;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>回路図エディタの視口</summary>
	public interface ILadView
		: IInputElement, IMonitorViewport

	{
		/// <summary>
		/// Ladder shown in this view; setting it changes what every scanner and board draws.
		/// </summary>
		ILad Lad { get; set; }
		/// <summary>True while the AI is editing this view's ladder (034's main tab opens no other object then).</summary>
		bool IsAIActiving();
		/// <summary>回路図描画上の足場</summary>
		ILadScanner LadScanner { get; }
		/// <summary>回路図出力描画上の足場</summary>
		ILadScanner LadOutScanner { get; }
		/// <summary>マウス付近の遷移列挙子</summary>
		Enum_LadViewMouseStatus MouseStatus { get;}
		/// <summary>マウス付近の付加情報</summary>
		event DependencyPropertyChangedEventHandler MouseStatusChanged;
		/// <summary>マウス付近の付加情報</summary>
		object MouseData { get; }
		/// <summary>マウス付近の付加情報</summary>
		event DependencyPropertyChangedEventHandler MouseDataChanged;
		/// <summary>キー押下状態の列挙子</summary>
		Enum_LadViewKeyStatus KeyStatus { get; }
		/// <summary>キー押下状態の列挙子</summary>
		event DependencyPropertyChangedEventHandler KeyStatusChanged;
		/// <summary>キー押下状態の付加情報</summary>
		object KeyData { get; }
		/// <summary>キー押下状態の付加情報</summary>
		event DependencyPropertyChangedEventHandler KeyDataChanged;
		/// <summary>
		/// WPF dispatcher of the view; UpdateAsync and other work from outside the UI thread has to
		/// go through it.
		/// </summary>
		Dispatcher Dispatcher { get; }
		/// <summary>挿入モードである。</summary>
		bool IsInsertMode{ get; }
		/// <summary>
		/// Mouse state flags; both can be false while neither an idle state nor a drag applies.
		/// </summary>
		bool IsMouseFree{ get; }
		bool IsMouseBusy{ get; }
		/// <summary>文字列入力補助機能が開いているか否か</summary>
		bool IsSelectorOpened { get; }
		/// <summary>ラインが開いているか否か</summary>
		bool IsLineOpened { get; }
		/// <summary>テーブルボックスが開いているか否か</summary>
		bool IsValBoxOpened { get; }
		/// <summary>テーブルボックスが開いているか否か</summary>
		bool IsTableBoxOpened { get; }
		/// <summary>回路サブミットが開いているか否か</summary>
		bool IsCommentOpened { get; }
		/// <summary>ホットスポットモードが開いているか否か</summary>
		bool IsSpotOpened { get; }
		/// <summary>回路図状態遷移機械</summary>
		IS7LadCore S7Lad { get; }
		/// <summary>回路図閉鎖対象表状態遷移機械</summary>
		ILadBoolFlowViewer LadFlowViewer { get; }
		/// <summary>回路図出力状態遷移機械</summary>
		IFbdBoolFlowViewer FbdFlowViewer { get; }

		/// <summary>対象の横幅を更新する。</summary>
		void InvalidateWidthAndHeight();
		/// <summary>画像ブースター配置を更新する。</summary>
		void InvalidateImageBooster();
		/// <summary>更新する。</summary>
		void Update();
		/// <summary>非同期更新を導く。</summary>
		void UpdateAsync();
		/// <summary>
		/// Rebuilds the list of places that call the shown ladder.
		/// </summary>
		void UpdateCallSourceList();
		/// <summary>
		/// net is the network and nx and ny are the cell inside it. The Center variants put that
		/// cell in the middle, and Spot also opens a hint board with the given title and message.
		/// </summary>
		void ScrollIntoView(ILadNet net, int nx, int ny);
		void ScrollCenter(ILadNet net, int nx, int ny);
		void ScrollCenterAndSelect(ILadNet net, int nx, int ny);
		void ScrollCenterAndSpot(ILadNet net, int nx, int ny, Enum_LadSpotBoardCore spot, string title, string message);
		void SetSpotLad(ILad lad);
		/// <summary>
		/// Points the hint board at count characters starting at offset start in the structured
		/// text.
		/// </summary>
		void SetSpotToStb(ISTB stb, int start, int count);
		void CloseSpot();
		/// <summary>
		/// Gives false when no rectangle can be measured, and rect is then not to be used.
		/// </summary>
		bool SpotBoard_TargetSTB_Measure(ILadSpotBoardCore core, IStView stview, UIElement related, out Rect rect);
		/// <summary>選択箇所を出す。</summary>
		void SelectIntoView();
		/// <summary>全体座標の位置を判定する。</summary>
		/// <param name="attr">求める属性の方式</param>
		bool GetGlobalPosition(int ni, int x, int y, int yi, Enum_GlobalPositionAttributes attr, out Point p);
		/// <summary>画像ブースター資源を得る。</summary>
		ILadViewFrameworkImage ImageBooster(Enum_LadViewFrameworkImage e);
		/// <summary>コメントの書式付き文字列生成を行う。</summary>
		FormattedText GetComment(ILadVal val);
		/// <summary>コメントの書式付き文字列生成を行う。</summary>
		FormattedText GetCommentMultiSelected(ILadVal val);
		/// <summary>文字入力状態の取得を試みる。</summary>
		bool GetAndCloseInputing(out string text);
		/// <summary>
		/// Height of one cell row in device-independent units.
		/// </summary>
		double GetUnitHeight();
		/// <summary>
		/// Methods for the structured-text block shown in the editor tab.
		/// </summary>
		void StbCodeBack();
		void StbCodeReload();
		void StbCodeReload(ISTB stb);
		void CheckoutStbIsShowedInTab();
		IStError StbMouseHitError(out ISTB stb);
		void SetOffsetInStb(ISTB stb, int start, int count);
		IStView CreateStEditor();
		/// <summary>
		/// Raised when a tool button on a hint board is pressed.
		/// </summary>
		event LadSpotBoardToolButtonClickEventHandler SpotToolClick;
		/// <summary>モニタ中であるのが分かるように周囲を着色する。</summary>
		void UpdateUnvisCover();
		/// <summary>
		/// The AI's generated or fixed networks shown as they arrive (036): StartAI opens the mode,
		/// DisplayAIGenerated marks the area wnd (cells of net) with its comment, IsAIPausing tells
		/// that all of it is shown.
		/// </summary>
		void StartAI(Enum_LadViewAIGeneration mode);
		bool IsAIPausing();
		void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment);
		void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment, Converts.Logics.ILogicDoubleFlower logicflower);
		/// <summary>Stops the AI generating mode when the chats' answer has ended.</summary>
		void AutoStopAI();
	}
	/// <summary>回路図エディタの閉鎖対象表</summary>
	public interface ILadViewItem
	{
		/// <summary>
		/// Closed element of the view that is redrawn by Update and follows its own visibility.
		/// </summary>
		bool IsVisible { get; }
		event DependencyPropertyChangedEventHandler IsVisibleChanged;
		void Update();
	}
}
