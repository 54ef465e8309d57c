/*
 * Records a change of an object's dock area inside a dock panel. The constructor reads the current
 * dock so Undo can restore it, so the command must be built before the dock is changed.
 */
using System.Windows.Controls;
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 要素のドッキングエリアの変更操作
  /// </summary>
  public class UDVLocaDockCommand : UDVEditCommand
  {
    private IUDVObject child;
    private IUDVDockPanel dockpanel;
    /// <summary>
    /// Either value may be null; Redo and Undo pass it to SetDock unchanged.
    /// </summary>
    private Dock? olddock, newdock;
    /// <summary>要素のドッキングエリアの変更操作</summary>
    /// <param name="_screen">操作対象画面情報</param>
    /// <param name="_child">変更対象要素</param>
    /// <param name="_dockpanel">ドッキングコンテンツのホストのドッキングパネル</param>
    /// <param name="_newdock">変更後のドッキングエリア</param>
    public UDVLocaDockCommand(UDVScreen _screen, IUDVObject _child, IUDVDockPanel _dockpanel, Dock? _newdock) : base(_screen)
    {
      child = _child;
      dockpanel = _dockpanel;
      olddock = dockpanel.GetDock(child);
      newdock = _newdock;
    }

    public IUDVObject Child { get { return child; } }
    public IUDVDockPanel DockPanel { get { return dockpanel; } }

    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      dockpanel.SetDock(child, newdock);
    }
    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      dockpanel.SetDock(child, olddock);
    }
  }
}
