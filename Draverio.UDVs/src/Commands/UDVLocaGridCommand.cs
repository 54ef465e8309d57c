/*
 * Records a move of an object to a new row and column span in a grid, and reads the old spans at
 * construction so Undo can put them back. A pasted panel also carries history children. Both Redo
 * and Undo give each of those children the same spans as the panel, so they stay in the same grid
 * cells as it.
 */
using System;
using System.Windows.Controls;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 要素のグリッドエリアの変更操作
  /// </summary>
  public class UDVLocaGridCommand : UDVEditCommand
  {
    private IUDVObject child;
    private IUDVGrid grid;
    /// <summary>
    /// The old spans come from the grid when the command is built, so building it after the change
    /// would leave Undo with nothing to undo.
    /// </summary>
    private Tuple<int, int> oldrowspan, newrowspan, oldcolumnspan, newcolumnspan;

    /// <summary>要素のグリッドエリアの変更操作</summary>
    /// <param name="_screen">操作対象画面情報</param>
    /// <param name="_child">変更対象要素</param>
    /// <param name="_grid">ドッキングコンテンツのホストのグリッドパネル</param>
    /// <param name="_newrowspan">変更後のグリッドエリア行指標</param>
    /// <param name="_newcolumnspan">変更後のグリッドエリア列指標</param>
    public UDVLocaGridCommand(UDVScreen _screen, IUDVObject _child, IUDVGrid _grid, Tuple<int, int> _newrowspan, Tuple<int, int> _newcolumnspan) : base(_screen)
    {
      child = _child;
      grid = _grid;
      oldrowspan = grid.GetRow(child);
      oldcolumnspan = grid.GetColumn(child);
      newrowspan = _newrowspan;
      newcolumnspan = _newcolumnspan;
    }

    public IUDVObject Child { get { return child; } }
    public IUDVGrid Grid { get { return grid; } }

    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      grid.SetRow(child, newrowspan);
      grid.SetColumn(child, newcolumnspan);
      // The history children get the very same tuples as the panel, not offsets from their own
      // positions.
      if (child is IUDVPastedPanel)
        foreach (IUDVObject historychild in (child as IUDVPastedPanel).HistoriesChildren)
        {
          grid.SetRow(historychild, newrowspan);
          grid.SetColumn(historychild, newcolumnspan);
        }
    }
    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      grid.SetRow(child, oldrowspan);
      grid.SetColumn(child, oldcolumnspan);
      if (child is IUDVPastedPanel)
        foreach (IUDVObject historychild in (child as IUDVPastedPanel).HistoriesChildren)
        {
          grid.SetRow(historychild, oldrowspan);
          grid.SetColumn(historychild, oldcolumnspan);
        }
    }
  }
}
