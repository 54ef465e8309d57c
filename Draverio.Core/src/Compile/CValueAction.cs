using System;
using Draverio.Common.Programs.Values;
using Draverio.Common.Compile;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// コンパイル用C方法
    /// </summary>
    public class CValueAction : ICValueAction
    {
        /// <summary>
        /// C方法ざ
        /// </summary>
        private Enum_ICValueAction e;
        /// <summary>
        /// 引数Y情
        /// </summary>
        private IValDataType dat;
        /// <summary>
        /// caで使用する芏
        /// </summary>
        private string text;

        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="_e">C方法ざ</param>
        public CValueAction(Enum_ICValueAction _e)
        {
            e = _e;
            // Text starts empty rather than null, so callers can read it without a null check.
            text = string.Empty;
        }

        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="_e">C方法ざ</param>
        /// <param name="_text">caの芏</param>
        public CValueAction(Enum_ICValueAction _e, string _text)
        {
            e = _e;
            text = _text;
        }

        /// <summary>
        /// C方法ざ
        /// </summary>
        public Enum_ICValueAction E
        {
            get { return e; }
        }
        /// <summary>
        /// 引数Y情
        /// </summary>
        public IValDataType Dat
        {
            // No constructor sets this, so it stays null until assigned.
            get { return dat; }
            set { dat = value; }
        }
        /// <summary>
        /// caの芏
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }

    /// <summary>
    /// B熙擞u_块
    /// </summary>
    public struct FbkCCodeBlock : IComparable<FbkCCodeBlock>
    {
        // オ`バ`ライド関数区

        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="_start">ㄆ_始位置</param>
        /// <param name="_length">ㄆ撙幛蜗</param>
        public FbkCCodeBlock(int _start, int _length) : this()
        {
            // Calling this() first is required because a struct constructor must have every field
            // assigned before auto-properties can be set.
            Start = _start;
            Length = _length;
        }

        // プロパティ`区

        /// <summary>
        /// ㄆ_始位置
        /// </summary>
        public int Start { get; set; }
        /// <summary>
        /// ㄆ撙幛蜗
        /// </summary>
        public int Length { get; set; }

        // インタ`フェ`ス区

        /// <summary>
        /// 比
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(FbkCCodeBlock other)
        {
            // Orders by start, then by length, e.g. (10,5) before (10,8) before (12,1); blocks
            // equal in both compare as 0.
            var ret = Start.CompareTo(other.Start);
            if (ret != 0) return ret;
            ret = Length.CompareTo(other.Length);
            return ret;
        }
    }

}
