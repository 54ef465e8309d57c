namespace Draverio.GL.Canvas
{
    /// <summary>
    /// The kinds of canvas transform animation; each kind has one slot on the canvas.
    /// </summary>
    public enum Enum_GLCanvasTransformAnim
    {
        MoveX,
        MoveY,
        ScaleX,
        ScaleY,
        TranslateX = MoveX,
        TranslateY = MoveY,
        Translate_X = MoveX,
        Translate_Y = MoveY,
        Scale_X = ScaleX,
        Scale_Y = ScaleY,
    }
}

namespace Draverio.GL.Canvas._3D
{
    /// <summary>
    /// The kinds of camera animation.
    /// </summary>
    public enum Enum_GLCameraAnim
    {
    }

    public enum CameraType
    {
        Perspective,
        Orthographic,
    }
}
