/*
 * Contract for a text editor bound to a parsed G-code program, an execution media player and
 * display settings.
 */
namespace Draverio.Common.MotionControls.GCode
{
    public interface IGCodeTextEditor
    {
        IGProgram Core { get; set; }
        double Scale { get; set; }

        string Text { get; set; }
        bool IsReadOnly { get; set; }

        IGExecutionMediaPlayer MediaPlayer { get; set; }

        void ApplyFontAndColor();
    }
}
