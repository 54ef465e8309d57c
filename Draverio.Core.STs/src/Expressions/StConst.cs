/*
 * Represents a literal constant in ST source as its raw text and infers its ST data type from that
 * text. Parse tries the numeric types from narrowest to widest and then the quoted-string form,
 * and returns null when nothing fits. The Get accessors parse the stored text again on each call
 * instead of caching a value, and fall back to 0 or an empty string when the text does not fit.
 */
namespace Draverio.Core.STs.Expressions {
    using System;
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StConst : StExpr, IStConst {

        protected string text;

        /// <summary>
        /// Each TryParse runs only after the previous one failed, so the first type that accepts
        /// the word wins: "-5" becomes INT, "40000" overflows short and becomes UINT, "-40000"
        /// becomes DINT, and "1.5" fails every integer parse and becomes REAL. The result is built
        /// with a null core.
        /// </summary>
        public static StConst Parse(string word) {

            IStDataType _type = null;

            bool _bool;
            // bool.TryParse accepts only the true and false words, not 1 or 0, so numeric text
            // falls through to the integer checks.
            if (bool.TryParse(word, out _bool)) {
                _type = new StDataType(null) { Text = "BOOL" };
            }
            else {
                short _int;
                if (short.TryParse(word, out _int)) {
                    _type = new StDataType(null) { Text = "INT" };
                }
                else {
                    ushort _uint;
                    if (ushort.TryParse(word, out _uint)) {
                        _type = new StDataType(null) { Text = "UINT" };
                    }
                    else {
                        int _dint;
                        if (int.TryParse(word, out _dint)) {
                            _type = new StDataType(null) { Text = "DINT" };
                        }
                        else {
                            uint _udint;
                            if (uint.TryParse(word, out _udint)) {
                                _type = new StDataType(null) { Text = "UDINT" };
                            }
                            else {
                                long _lint;
                                if (long.TryParse(word, out _lint)) {
                                    _type = new StDataType(null) { Text = "LINT" };
                                }
                                else {
                                    ulong _ulint;
                                    if (ulong.TryParse(word, out _ulint)) {
                                        _type = new StDataType(null) { Text = "ULINT" };
                                    }
                                    else {
                                        float _real;
                                        if (float.TryParse(word, out _real)) {
                                            _type = new StDataType(null) { Text = "REAL" };
                                        }
                                        else {
                                            double _lreal;
                                            if (double.TryParse(word, out _lreal)) {
                                                _type = new StDataType(null) { Text = "LREAL" };
                                            }
                                            else {
                                                // The Length check lets a bare pair of quotes count
                                                // as an empty STRING, while text with a quote at
                                                // only one end gets no type.
                                                if (word.StartsWith("\"") && word.EndsWith("\"") && word.Length >= 2) {
                                                    _type = new StDataType(null) { Text = "STRING" };
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (_type != null) {
                return new StConst(null) {
                    Text = word,
                    Type = new StType(Enum_StType.Variable, _type),
                };
            }

            // Null signals that no literal form matched the word.
            return null;
        }

        public StConst(IStCore _core)
            : base(_core) {
            core = _core;
        }

        public string Text {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// 現在のオブジェクトを表す文字列を返す (Object のメソッドをオーバーライド)。
        /// </summary>
        /// <returns>A String that represents the current Object. 現在のオブジェクトを表す文字列。</returns>
        public override string ToString() {
            return text;
        }

        /// <summary>
        /// Tries bool, then int, then uint. A uint above int.MaxValue wraps, so "4294967295" yields
        /// -1. Text that fits none, including a quoted string or "1.5", yields 0.
        /// </summary>
        public int GetInt() {
            {
                bool _bool;
                if (bool.TryParse(text, out _bool)) {
                    return (_bool ? 1 : 0);
                }
            }

            {
                int _dint;
                if (int.TryParse(text, out _dint)) {
                    return _dint;
                }
            }

            {
                uint _udint;
                if (uint.TryParse(text, out _udint)) {
                    return (int)_udint;
                }
            }

            return 0;
        }

        /// <summary>
        /// Uses the same order as GetInt with 64-bit types, so a ulong above long.MaxValue wraps to
        /// a negative long.
        /// </summary>
        public long GetLong() {
            {
                bool _bool;
                if (bool.TryParse(text, out _bool)) {
                    return (_bool ? 1 : 0);
                }
            }

            {
                long _dint;
                if (long.TryParse(text, out _dint)) {
                    return _dint;
                }
            }

            {
                ulong _udint;
                if (ulong.TryParse(text, out _udint)) {
                    return (long)_udint;
                }
            }

            return 0;
        }

        /// <summary>
        /// A failed parse returns 0, so a 0 result cannot tell the text "0" apart from text that
        /// does not parse.
        /// </summary>
        public float GetFloat() {

            float _float;
            if (float.TryParse(text, out _float)) {
                return _float;
            }

            return 0;
        }

        public double GetDouble() {

            double _double;
            if (double.TryParse(text, out _double)) {
                return _double;
            }

            return 0;
        }

        /// <summary>
        /// Needs more than two characters with a quote at each end. SafeSub is then called with
        /// start 1 and length Length-2, the span between the quotes, so a quoted ab gives ab. A
        /// bare pair of quotes already returns empty through the first check.
        /// </summary>
        public string GetString() {
            if (string.IsNullOrEmpty(text) || text.Length <= 2 || !text.StartsWith("\"") || !text.EndsWith("\"")) {
                return string.Empty;
            }
            return text.SafeSub(1, text.Length - 2);
        }
    }
}
