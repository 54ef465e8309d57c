/*
 * Eight kinds of step input, from None (0) to Text (7), in declaration order.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_EditingStepInputType
    {
      None, Number,
      /// <summary>
      /// 表示输入一个距离。
      /// </summary>
      Length,
      LengthAndAngle,
      WidthAndHeight,
      Angle,
      Point,
      Text
    }
}
