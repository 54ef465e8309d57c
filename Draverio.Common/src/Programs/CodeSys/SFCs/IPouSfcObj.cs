/*
 * Base contract shared by every SFC element: its kind E, owning POU, Parent link and nesting
 * Level, plus an optional View that renders it. Sequences, units, transitions and actions all
 * extend it, and a view's Core points back to its element, so model and drawing reference each
 * other.
 */
using System.ComponentModel;
using System.Windows;

namespace Draverio.Common.Programs.CodeSys.SFCs
{

    public interface IPouSfcObj : INotifyPropertyChanged
    {
        Enum_PouSfcObj E { get; }

        IPou Pou { get; }

        IPouSfcObj Parent { get; }

        /// <summary>
        /// Settable so a renderer can attach or replace the drawing object for this element.
        /// </summary>
        IPouSfcViewObject View { get; set; }


        int Level { get; }


        void InvalidateView();

        /// <summary>
        /// Returns a copy that includes the nested objects.
        /// </summary>
        IPouSfcObj DeepClone();

        IPouSfcObj FaceClone();

        void FaceApply();

        // 若Parent为序列，且第一个、最后一个顺序元素，应该避免去使用Parent的动作。
        bool IsStepFirst();
        bool IsStepLast();
    }

    public enum Enum_PouSfcObj
    {
        Empty,

        Step,

        Tran,

        End,

        Sequence,

        Parallal,

        Alternative,

        ActiveAction,

        EntryAction,

        ExitAction,

        AssocienceAction,
        Act,
        ActionAssign,
        ActionDown,
        ActionUp,
        ActionWorking,
        Branch,
        ParallelSequ,
        SequAssign,
        SequInit,
        SequWorking,
        Series,
        SfcUnit,
        StepTranSequ,
        TransionCondition,
        TransionStepSequ,
        动_元,
        步_序,
        // Names 006 (CodeSys POU editor) uses
        AuxiliaryAction,
        AuxiliaryTime,
        AuxiliaryStepCond,
        // Names 025 (CodeSys POU model) uses
        Transition = Tran, Parallel = Parallal,
    }

}
