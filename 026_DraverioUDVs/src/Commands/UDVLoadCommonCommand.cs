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
      loadold = target.CloneCommon();
      loadnew = _loadnew;
    }

    public IUDVObject Target { get { return target; } }
    public IUDVObject LoadOld { get { return loadold; } }
    public IUDVObject LoadNew { get { return loadnew; } }
    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      // Redo and Undo only load a stored snapshot, so repeating either gives the same result.
      target.LoadCommon(loadnew);
    }
    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      target.LoadCommon(loadold);
    }
  }
}
