/*
 * Moves an object under another parent and records the old parent and the child's index in it, so
 * Undo can put the child back. A panel parent gets the child inserted at an index, and a content
 * control gets it as its content. Any other parent, null included, makes ChildSetParent detach the
 * child instead.
 */
using System;
using System.Windows.Controls;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 要素の親要素の変更操作
  /// </summary>
  public class UDVSetParentCommand : UDVEditCommand
  {
    private IUDVObject child, oldparent, newparent;
    private int oldindex, newindex;
    /// <summary>要素の親要素の変更操作</summary>
    /// <param name="_screen">操作対象画面情報</param>
    /// <param name="_child">変更対象要素</param>
    /// <param name="_newparent">変更後の親要素</param>
    /// <param name="_newindex">変更後のパネル追加位置</param>
    public UDVSetParentCommand(UDVScreen _screen, IUDVObject _child, IUDVObject _newparent, int _newindex) : base(_screen)
    {
      child = _child;
      oldparent = child.Parent;
      // If the old parent is not a panel the index falls back to 0, which is only used when the
      // parent is a panel.
      oldindex = (oldparent as IUDVPanel)?.IndexOf(child) ?? 0;
      newparent = _newparent;
      newindex = _newindex;
    }
    /// <summary>要素の親要素の変更操作</summary>
    /// <param name="_screen">操作対象画面情報</param>
    /// <param name="_child">変更対象要素</param>
    /// <param name="_newparent">変更後の親要素</param>
    public UDVSetParentCommand(UDVScreen _screen, IUDVObject _child, IUDVObject _newparent) : base(_screen)
    {
      child = _child;
      oldparent = child.Parent;
      oldindex = (oldparent as IUDVPanel)?.IndexOf(child) ?? 0;
      newparent = _newparent;
      // Without an explicit index the child is appended; a panel with 3 children gives index 3.
      newindex = (newparent as IUDVPanel)?.Count ?? 0;
    }
    public IUDVObject Child { get { return child; } }
    public IUDVObject OldParent { get { return oldparent; } }
    public int OldIndex { get { return oldindex; } }
    public IUDVObject NewParent { get { return newparent; } }
    public int NewIndex { get { return newindex; } }

    /// <summary>親要素の変更</summary>
    /// <param name="parent">親要素</param>
    /// <param name="index">パネル追加位置</param>
    protected void ChildSetParent(IUDVObject parent, int index)
    {
      if (parent is IUDVPanel)
      {
        IUDVPanel panel = (IUDVPanel)parent;
        panel.Insert(index, child);
      }
      else if (parent is IUDVContentControl)
      {
        IUDVContentControl panel = (IUDVContentControl)parent;
        panel.Content = child;
      }
      else if (child is UDVObject)
        (child as UDVObject).ParentRemoveThis();
    }
    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      ChildSetParent(newparent, newindex);
    }
    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      ChildSetParent(oldparent, oldindex);
    }
  }
}
