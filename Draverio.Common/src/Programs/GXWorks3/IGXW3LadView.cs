/*
 * Describes a ladder view built on an IGXW3LadCore: it picks an access mode from a list, updates,
 * selects, and exposes the visible units. Spot-board setup runs through the SetSpot methods and
 * OpenSpot, and tool clicks arrive through SpotToolClick. The CmdAdd overloads add ladder, STL or
 * FBD unit types, each with optional string arguments. The Stb members step back or reload STB
 * code, set offsets within it, and list its monitor viewport elements.
 */
using System.Collections.Generic;
using System.Windows;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Mains.Monitor;

namespace Draverio.Common.Programs.GXWorks3;

public interface IGXW3LadView
{
    IGXW3LadCore Core { get; }
    IList<IGXW3LadAccessMode> AccessModeList { get; }
    IGXW3LadAccessMode AccessMode { get; set; }
    /// <summary>
    /// Settable flag telling whether background work is in progress.
    /// </summary>
    bool IsBusyBackwork { get; set; }
    void Update();
    void InvalidateImageBooster();
    void SelectIntoView();
    void SelectStep(int step);
    void UI_LineBox_Open(string text);
    IEnumerable<ILadUnit> VisibleUnits { get; }
    void NoticeChange(IMonitorViewportElement vs);
    double GetUnitWidth();
    void SetSpotBoardCore(ILadSpotBoardCore boardcore);
    void SetSpotBoardView(ILadSpotBoardView boardview);
    void SetSpotLad(ILad _lad);
    void SetSpotToStb(ISTB stb, int start, int count);
    void OpenSpot();
    event LadSpotBoardToolButtonClickEventHandler SpotToolClick;
    void CmdAdd(ILadUnitType type);
    void CmdAdd(ILadUnitType type, params string[] args);
    void CmdAdd(IStlUnitType type);
    void CmdAdd(IStlUnitType type, params string[] args);
    void CmdAdd(IFbdUnitType type);
    void CmdAdd(IFbdUnitType type, params string[] args);
    void StbCodeBack();
    void StbCodeReload();
    void StbCodeReload(ISTB stb);
    void CheckoutStbIsShowedInTab();
    void SetOffsetInStb(ISTB stb, int start, int count);
    IEnumerable<IMonitorViewportElement> GetMonitorViewportElements(ISTB stb);
    // 034 P4: the AI generation overlay, which the ladder view hands to the active grid view (018's GXW3LadView has them)
    bool IsAIActiving();
    bool IsAIPausing();
    void StartAI(Enum_LadViewAIGeneration mode);
    void StopAI();
    void AutoStopAI();
    /// <summary>
    /// Takes the net, a window rectangle and the comment text to show there.
    /// </summary>
    void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment);
}
