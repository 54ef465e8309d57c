namespace Draverio.View.GXWorks3.FBDs.Core.Objects
{
    /// <summary>
    /// ジャンプ
    /// </summary>
    public class GXW3FbdJump : GXW3FbdRectIncludeText
    {
    }
}
