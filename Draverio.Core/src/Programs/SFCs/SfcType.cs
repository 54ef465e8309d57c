/*
 * Describes SFC element kinds by wrapping an Enum_SfcType value and deriving from it whether the
 * kind is a line, which line direction it has, and what its arguments mean. Get maps each listed
 * value to a shared static instance. The public constructor can still create separate instances
 * that hold the same value.
 */
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Programs.SFCs
{
    // ISfcTypeのクラス。
    public class SfcType : ISfcType
    {
        // 型内容。
        private Enum_SfcType e;

        // 型内容による実装取得。
        public static SfcType Get(Enum_SfcType _e)
        {
            // Values not listed here make Get return null instead of throwing.
            switch (_e)
            {
                case Enum_SfcType.HLine1: return HLine1;
                case Enum_SfcType.HLine2: return HLine2;
                case Enum_SfcType.VLine: return VLine;
                case Enum_SfcType.Step: return Step;
                case Enum_SfcType.Jump: return Jump;
                case Enum_SfcType.Tran: return Tran;
                case Enum_SfcType.Start: return Start;
                case Enum_SfcType.End: return End;
                default: return null;
            }
        }

        // コンストラクタ。
        public SfcType(Enum_SfcType _e) { e = _e; }

        // 型内容のプロパティ。
        public Enum_SfcType E { get { return e; } }

        // 水平線か垂直線プロパティ。
        public bool IsLine
        {
            get
            {
                // Only the two horizontal kinds and VLine count as lines, so IsLine equals IsHLine
                // || IsVLine.
                switch (e)
                {
                    case Enum_SfcType.HLine1:
                    case Enum_SfcType.HLine2:
                    case Enum_SfcType.VLine:
                        return true;
                }
                return false;
            }
        }

        // 水平線かプロパティ。
        public bool IsHLine
        {
            get { return e == Enum_SfcType.HLine1 || e == Enum_SfcType.HLine2; }
        }
        // 垂直線かプロパティ。
        public bool IsVLine
        {
            get { return e == Enum_SfcType.VLine; }
        }
        // 引数0の意味プロパティ。
        public Enum_ArgMean Arg0Mean
        {
            get
            {
                // Step, Jump and Start read argument 0 as a stage, and Tran reads it as an
                // identifier. Lines and End have no argument 0 meaning.
                switch (e)
                {
                    case Enum_SfcType.Step:
                    case Enum_SfcType.Jump:
                    case Enum_SfcType.Start:
                        return Enum_ArgMean.Stage;
                    case Enum_SfcType.Tran:
                        return Enum_ArgMean.Identify;
                    default: return Enum_ArgMean.None;
                }
            }
        }
        // 引数1の意味プロパティ。
        public Enum_ArgMean Arg1Mean
        {
            // No kind gives argument 1 a meaning.
            get { return Enum_ArgMean.None; }
        }

        // 水平線１実装。
        public static readonly SfcType HLine1 = new SfcType(Enum_SfcType.HLine1);
        // 水平線２実装。
        public static readonly SfcType HLine2 = new SfcType(Enum_SfcType.HLine2);
        // 垂直線実装。
        public static readonly SfcType VLine = new SfcType(Enum_SfcType.VLine);
        // ステップ実装。
        public static readonly SfcType Step = new SfcType(Enum_SfcType.Step);
        // ジャンプ実装。
        public static readonly SfcType Jump = new SfcType(Enum_SfcType.Jump);
        // 遷移実装。
        public static readonly SfcType Tran = new SfcType(Enum_SfcType.Tran);
        // 開始実装。
        public static readonly SfcType Start = new SfcType(Enum_SfcType.Start);
        // 終了実装。
        public static readonly SfcType End = new SfcType(Enum_SfcType.End);
    }
}
