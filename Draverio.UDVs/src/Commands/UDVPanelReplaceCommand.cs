/*
 * Rearranges a panel's children from a collection of replace records, each holding a child with an
 * old and a new position. Undo and Redo rebuild the child order from the old or new positions and
 * apply each record's old or new state to the panel. They then clear the panel and re-add the
 * children in slot order. A null collection makes both do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 要素の子要素の入れ替え操作
  /// </summary>
  public class UDVPanelReplaceCommand : UDVEditCommand
  {
    private IUDVPanel panel;
    private IUDVPanelReplaceCollection replacecolle;

    /// <summary>要素の子要素の入れ替え操作</summary>
    /// <param name="_screen">操作対象画面情報</param>
    /// <param name="_panel">変更対象要素</param>
    /// <param name="_replacecolle">入れ替えの方法</param>
    public UDVPanelReplaceCommand(UDVScreen _screen, IUDVPanel _panel, IUDVPanelReplaceCollection _replacecolle) : base(_screen)
    {
      panel = _panel;
      replacecolle = _replacecolle;
    }

    public IUDVPanel Panel { get { return panel; } }
    public IUDVPanelReplaceCollection ReplaceCollection { get { return replacecolle; } }

    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      if (replacecolle == null)
        return;
      List<IUDVObject> childlist = new List<IUDVObject>();
      for (int i = 0; i < replacecolle.Count; i++)
      {
        IUDVPanelReplace replace = replacecolle[i];
        // A negative old position leaves the child out of the rebuilt panel.
        if (replace.OldId < 0)
          continue;
        // The list is padded with nulls up to the slot. For example, positions 0 and 3 give [a,
        // null, null, b]; the gaps are skipped when re-adding, so b ends up at index 1.
        while (replace.OldId >= childlist.Count())
          childlist.Add(null);
        childlist[replace.OldId] = replace.Child;
        replace.ApplyOld(panel);
      }
      panel.Clear();
      foreach (IUDVObject child in childlist)
        if (child != null)
          panel.Add(child);
    }
    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      if (replacecolle == null)
        return;
      List<IUDVObject> childlist = new List<IUDVObject>();
      for (int i = 0; i < replacecolle.Count; i++)
      {
        IUDVPanelReplace replace = replacecolle[i];
        if (replace.NewId < 0)
          continue;
        while (replace.NewId >= childlist.Count())
          childlist.Add(null);
        childlist[replace.NewId] = replace.Child;
        replace.ApplyNew(panel);
      }
      panel.Clear();
      foreach (IUDVObject child in childlist)
        if (child != null)
          panel.Add(child);
    }
  }
}
