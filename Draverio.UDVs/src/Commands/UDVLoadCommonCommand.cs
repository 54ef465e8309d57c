using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 要素の共通情報の上書き操作
  /// </summary>
  public class UDVLoadCommonCommand : UDVEditCommand
  {
    private IUDVObject target, loadold, loadnew;
    /// <summary>要素の共通情報の上書き操作</summary>
    /// <param name="_screen">操作対象画面情報</param>
    /// <param name="_target">上書き対象</param>
    /// <param name="_loadnew">上書き情報</param>
    public UDVLoadCommonCommand(UDVScreen _screen, IUDVObject _target, IUDVObject _loadnew) : base(_screen)
    {
      target = _target;
      // The old common settings are captured here, so the command must be built before the target
      // is overwritten, or Undo would restore the new values.
      // A panel's children go over through UDVPanelReplaceCommand, so a panel takes the common
      // settings only; any other object takes the whole edit (action, values, flags, texts).
      loadold = target is IUDVPanel ? target.CloneCommon() : target.Clone();
      loadnew = _loadnew;
    }

    public IUDVObject Target { get { return target; } }
    public IUDVObject LoadOld { get { return loadold; } }
    public IUDVObject LoadNew { get { return loadnew; } }
    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      // Redo and Undo only load a stored snapshot, so repeating either gives the same result.
      Load(loadnew);
    }
    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      Load(loadold);
    }

    private void Load(IUDVObject from)
    {
      if (target is IUDVPanel) target.LoadCommon(from);
      else target.Load(from);
    }
  }
}
