/*
 * Decides how a clicked ladder item is edited, based on whether it has a unit, whether that unit
 * has an extension, which part of the unit was hit, and the current access mode. Write and Read
 * modes open the line text box filled with the unit's text, while MonitorWrite opens a bool or
 * value box for the live value of the clicked operand. Units with an extension go to a separate
 * modifier instead.
 */
using Draverio.Common.Programs.GXWorks3;
using Draverio.View.GXWorks3.Lines;
using Draverio.View.GXWorks3.Values;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// GXW3LadView.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3LadView : UserControl, IGXW3LadView
    {
        /// <summary>
        /// クリックされたとき、アイテムをどう編集するか
        /// </summary>
        /// <param name="hititem"></param>
        protected void Edit(GXW3LadItem hititem)
        {
            // ユニット以外は参照不可
            if (hititem.Unit == null)
            {
                // With no unit, Write or Read mode opens the line box with edit-only cleared,
                // empty text and the caret at the start; other modes do nothing.
                if (AccessMode?.E == Enum_GXW3LadAccessMode.Write || AccessMode?.E == Enum_GXW3LadAccessMode.Read)
                {
                    IsLineEditOnly = false;
                    IsLineOpened = true;
                    UI_LineBox.Text = string.Empty;
                    UI_LineBox.TX_Text.CaretIndex = 0;
                }
                return;
            }
            // 拡張は上書き
            if (hititem.Unit.Ex != null)
            {
                // A unit carrying an extension is handed to the modifier, and no box opens here.
                Common.App.MC.ModifyEx(unit: hititem.Unit);
                return;
            }
            // 最初の要素、ユニットの場合はユニットの編集
            if ((hititem.Status & (Enum_GXW3LadItemStatus.BoxItem | Enum_GXW3LadItemStatus.BoxName)) == 0)
            {
                // Neither BoxItem nor BoxName is set, so the click is treated as being on the unit
                // as a whole.
                if (AccessMode?.E == Enum_GXW3LadAccessMode.Write || AccessMode?.E == Enum_GXW3LadAccessMode.Read)
                {
                    // 名前の編集
                    UI_LineBox.UnitType = UI_LineBox.UnitTypeList.FirstOrDefault(_unittype => _unittype.IsLadUnitType(hititem.Unit.Type)) ?? UI_LineBox.UnitTypeList.FirstOrDefault(_unittype => _unittype.E == Lines.Enum_GXW3LadTextLineUnitType.NULL);
                    // The line box opens only when the chosen unit type maps back to a ladder unit
                    // type; if that mapping yields null, nothing opens.
                    if (UI_LineBox.UnitType != null && UI_LineBox.UnitType.ToLadUnitType() != null)
                    {
                        IsLineEditOnly = true;
                        IsLineOpened = true;
                        // Prefills with the first element's text, or empty if that element is
                        // missing.
                        UI_LineBox.Text = hititem.Unit[0]?.Text ?? string.Empty;
                        UI_LineBox.SelectAll();
                    }
                };
                // In MonitorWrite the first element's live value is edited: BOOL gets the bool
                // box, any other type the value box with its text selected.
                if (AccessMode?.E == Enum_GXW3LadAccessMode.MonitorWrite)
                {
                    var _item = hititem.Unit[0];
                    // 値の編集
                    if (_item != null && _item.Type.Dat.E == Common.Programs.Values.Enum_IValDataType.BOOL)
                    {
                        UI_BoolBox_Open(_item);
                    }
                    else if (_item != null)
                    {
                        UI_ValueBox_Open(_item); UI_ValueBox.SelectAll();
                    }
                }
            }
            else
            {
                if (AccessMode?.E == Enum_GXW3LadAccessMode.Write || AccessMode?.E == Enum_GXW3LadAccessMode.Read)
                {
                    // 名前の編集
                    var strbld = new StringBuilder();
                    // Rebuilds the line as the unit name followed by each element's text after one
                    // space, recording the span of the clicked element; IndexOfUnit counts from 1
                    // here. Example: name MOV, elements D0 and D1, IndexOfUnit 2 gives "MOV D0 D1"
                    // with start 7 and count 2.
                    var start = 0;
                    var count = 0;
                    strbld.Append(GXW3LadItem.GetName(hititem.Unit));
                    for (var i = 0; i < hititem.Unit.Count; i++)
                    {
                        strbld.Append(' ');
                        if (i + 1 == hititem.IndexOfUnit)
                        {
                            start = strbld.Length;
                        }
                        strbld.Append(hititem.Unit[i].Text);
                        if (i + 1 == hititem.IndexOfUnit)
                        {
                            count = strbld.Length - start;
                        }
                    }
                    // Index 0 means the name was hit, so the whole line is selected.
                    if (hititem.IndexOfUnit == 0)
                    {
                        start = 0;
                        count = strbld.Length;
                    }
                    IsLineEditOnly = true;
                    IsLineOpened = true;
                    UI_LineBox.UnitType = ((hititem.Status & (Enum_GXW3LadItemStatus.BoxItem | Enum_GXW3LadItemStatus.BoxName)) == 0) ? UI_LineBox.UnitTypeList.FirstOrDefault(_unittype => _unittype.E == Lines.Enum_GXW3LadTextLineUnitType.NULL) : UI_LineBox.UnitTypeList.FirstOrDefault(_unittype => _unittype.E == Lines.Enum_GXW3LadTextLineUnitType.RECT);
                    UI_LineBox.Text = strbld.ToString();
                    // The selection is applied after Text is set, because start and count refer to
                    // the rebuilt string.
                    UI_LineBox.SelectRange(start: start, count: count);
                }
                if (AccessMode?.E == Enum_GXW3LadAccessMode.MonitorWrite)
                {
                    // Subtracting one turns the 1-based IndexOfUnit into the element index.
                    var _item = hititem.Unit[hititem.IndexOfUnit - 1];
                    // 値の編集
                    if (_item != null && _item.Type.Dat.E == Common.Programs.Values.Enum_IValDataType.BOOL)
                    {
                        UI_BoolBox_Open(_item);
                    }
                    else if (_item != null)
                    {
                        UI_ValueBox_Open(_item); UI_ValueBox.SelectAll();
                    }
                }
            }
        }
    }
}
