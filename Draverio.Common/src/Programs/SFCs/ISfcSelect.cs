using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 多選狀態。
    /// </summary>
    public enum Enum_ISfcSelect
    {
        /// <summary>
        /// Idle means nothing is selected. Single means one unit is selected, exposed as Selected.
        /// Multi means a range is selected, bounded by X0..X1 and Y0..Y1. Dragging means the
        /// selection is being moved.
        /// </summary>
        Idle, Single, Multi, Dragging
    }
    /// <summary>
    /// 步階轉移編輯目前之選取狀態。
    /// </summary>
    public interface ISfcSelect : IDisposable, IEnumerable<ISfcUnit>, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// 多選狀態。
        /// </summary>
        Enum_ISfcSelect E { get; }
        /// <summary>
        /// 所屬步階轉移編輯。
        /// </summary>
        ISfc Parent { get; }
        /// <summary>
        /// 目前選取項目。
        /// </summary>
        ISfcUnit Selected { get; }

        /// <summary>
        /// 選取起始-X。
        /// </summary>
        int X { get; }
        /// <summary>
        /// 選取起始-Y。
        /// </summary>
        int Y { get; }
        /// <summary>
        /// 選取終止-X0
        /// </summary>
        int X0 { get; }
        /// <summary>
        /// 選取終止-X1
        /// </summary>
        int X1 { get; }
        /// <summary>
        /// 選取終止-Y0
        /// </summary>
        int Y0 { get; }
        /// <summary>
        /// 選取終止-Y1
        /// </summary>
        int Y1 { get; }

        /// <summary>
        /// 從左到右是否掃瞄完成。
        /// </summary>
        bool IsFullX { get; }
        /// <summary>
        /// 從上到下是否掃瞄完成。
        /// </summary>
        bool IsFullY { get; }

        /// <summary>
        /// 釋放目前選取項目。
        /// </summary>
        void Release();
        /// <summary>
        /// 進入目前選取項目。
        /// </summary>
        /// <param name="x">範圍終止位置。</param>
        /// <param name="y">範圍終止位置。</param>
        void Enter(int x, int y);
        /// <summary>
        /// 偏移目前選取項目。
        /// </summary>
        /// <param name="x">範圍終止位置。</param>
        /// <param name="y">範圍終止位置。</param>
        void Shift(int x, int y);
        /// <summary>
        /// 移動目前選取項目。
        /// </summary>
        void Move(Enum_ISfcDirect dir);
        /// <summary>
        /// 移動目前選取項目。
        /// </summary>
        void Shift(Enum_ISfcDirect dir);

        /// <summary>
        /// 是否選擇到目前座標。
        /// </summary>
        /// <param name="x">左右座標。</param>
        /// <param name="y">上下座標。</param>
        /// <returns>查詢結果。</returns>
        bool IsSelected(int x, int y);

        /// <summary>
        /// 選取項目變更事件。
        /// </summary>
        event EventHandler SelectChanging;
        /// <summary>
        /// 選取項目變更完成事件。
        /// </summary>
        event EventHandler SelectChanged;
    }
}
