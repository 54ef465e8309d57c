/*
 * Abstract base for undoable edits; each command holds the screen it acts on, and subclasses read
 * it through the protected field.
 */
using Draverio.Common.UDVs.Commands;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 編集操作
  /// </summary>
  public abstract class UDVEditCommand : IUDVEditCommand
  {
    protected UDVScreen screen;
    /// <summary>アンドゥ</summary>
    public abstract void Undo();
    /// <summary>リードゥ</summary>
    public abstract void Redo();
    /// <summary>コンストラクタ</summary>
    public UDVEditCommand(UDVScreen _screen)
    {
      screen = _screen;
    }

    public UDVScreen Screen { get { return screen; } }
    /// <summary>
    /// The explicit interface member returns the same screen object.
    /// </summary>
    Common.UDVs.IUDVScreen IUDVEditCommand.Screen { get { return Screen; } }
  }
}
