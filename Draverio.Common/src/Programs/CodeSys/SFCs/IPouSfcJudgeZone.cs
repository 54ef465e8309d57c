/*
 * Result of hit-testing an SFC view. It holds the zone kind E, the view object and the SFC object
 * that were hit, the zone's rectangle and its formatted text. IPouSfcViewObject.Hit returns one of
 * these.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.Programs.CodeSys.SFCs
{

    public interface IPouSfcJudgeZone
    {
        Enum_PouSfcJudgeZone E { get; }

        IPouSfcViewObject Parent { get; }

        Rect Rect { get; }

        FormattedText Text { get; }

        IPouSfcObj Obj { get; }


        Rect GetLocation();

    }

    public enum Enum_PouSfcJudgeZone
    {
        Default,

        Top,

        Bottom,

        Text,

        Flag,
        Center,
        Left,
        Right,
        // Names 006 (CodeSys POU editor) uses
        Out,
        Transition,
        CondDef,
    }
}
