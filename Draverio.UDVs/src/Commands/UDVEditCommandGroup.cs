/*
 * Bundles several edits into one undoable step. Redo replays the items in list order and Undo
 * walks them backwards, so an edit that builds on an earlier one is reversed before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.UDVs.Commands;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 編集操作の集束
  /// </summary>
  public class UDVEditCommandGroup : UDVEditCommand, IUDVEditCommandGroup
  {
    protected List<IUDVEditCommand> items = new List<IUDVEditCommand>();
    /// <summary>編集操作の集束</summary>
    public UDVEditCommandGroup(UDVScreen _screen) : base(_screen)
    {
    }
    /// <summary>編集操作のリスト</summary>
    public IList<IUDVEditCommand> Items { get { return items; } }
    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      // For example, items A, B and C are redone as A, B, C and undone as C, B, A.
      for (int i = items.Count() - 1; i >= 0; i-- )
        items[i].Undo();
    }
    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      for (int i = 0; i < items.Count(); i++)
        items[i].Redo();
    }
  }
}
