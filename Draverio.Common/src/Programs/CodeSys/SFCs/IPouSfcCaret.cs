/*
 * Describes a caret in an SFC diagram. E gives the kind of position, Obj the object it sits on,
 * and Sequ with SequStart and SequCount a span of items inside a sequence, which is what range
 * selection acts on.
 */
namespace Draverio.Common.Programs.CodeSys.SFCs
{

    public interface IPouSfcCaret
    {
        Enum_PouSfcCaret E { get; }

        IPouSfcObj Obj { get; }

        IPouSfcSequ Sequ { get; }

        int SequStart { get; }

        int SequCount { get; }

        bool IsOriginRight { get; }

    }

    public enum Enum_PouSfcCaret
    {
        None,

        Unit,

        Text,

        Flag,

        BranchTop,

        BranchBottom,

        Range,
        Center,
        JumpLeft,
        JumpRight,
        SequEdit,
        迂_元件,
        // Names 006 (CodeSys POU editor) uses
        Transition,
        StepCond,
        // Names 025 (CodeSys POU model) uses
        Null = None, Single = Unit, Top = BranchTop,
    }
}
