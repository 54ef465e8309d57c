namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// Inputs of the mirror step, in the order the user gives them.
    /// </summary>
    public enum Enum_MirrorStepMode
    {
      /// <summary>
      /// 镜像线的第一个端点。
      /// </summary>
      LineStart,
      /// <summary>
      /// 镜像线的第二个端点。
      /// </summary>
      LineEnd,
      /// <summary>
      /// 在镜像之后是否删除原始对象。
      /// </summary>
      RemoveOriginYesOrNo
    }
}
