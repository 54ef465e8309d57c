/*
 * Represents a date, date-and-time or time-of-day literal and turns it into a count of seconds
 * from the fixed base moment built in GetInt. Parse picks the data type by which of three patterns
 * the word matches. GetInt matches the stored text against the pattern for that type again on
 * every call. The other numeric accessors and the Text property all derive from GetInt and read
 * its result as unsigned.
 */
namespace Draverio.Core.STs.Expressions {
    using System;
    using System.Text.RegularExpressions;
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StConstRTC : StExpr, IStConst {

        /// <summary>
        /// Each pattern allows surrounding whitespace, requires an upper-case prefix and accepts
        /// digit runs of any length in each field. Fields out of range are caught only later, when
        /// GetInt builds a DateTime.
        /// </summary>
        private static readonly Regex Regex_DT = new Regex(@"^\s*DT#(\d+)-(\d+)-(\d+)-(\d+):(\d+):(\d+)\s*$", RegexOptions.Compiled);

        private static readonly Regex Regex_D = new Regex(@"^\s*D#(\d+)-(\d+)-(\d+)\s*$", RegexOptions.Compiled);

        private static readonly Regex Regex_TOD = new Regex(@"^\s*TOD#(\d+):(\d+):(\d+)\s*$", RegexOptions.Compiled);

        private string textrtc;

        /// <summary>
        /// Patterns are tried in the order DT, D, TOD. A DT word cannot match the D pattern because
        /// T follows the D. The result has a null core, and a word that matches no pattern returns
        /// null.
        /// </summary>
        public static StConstRTC Parse(string word) {

            if (Regex_DT.Match(word).Success) {
                return new StConstRTC(null) {
                    TextRTC = word,
                    Type = new StType(Enum_StType.Variable, new StDataType(null) { Text = "DATE_AND_TIME" }),
                };
            }

            if (Regex_D.Match(word).Success) {
                return new StConstRTC(null) {
                    TextRTC = word,
                    Type = new StType(Enum_StType.Variable, new StDataType(null) { Text = "DATE" }),
                };
            }

            if (Regex_TOD.Match(word).Success) {
                return new StConstRTC(null) {
                    TextRTC = word,
                    Type = new StType(Enum_StType.Variable, new StDataType(null) { Text = "TIME_OF_DAY" }),
                };
            }

            return null;
        }

        public StConstRTC(IStCore _core)
            : base(_core) {
            core = _core;
        }

        public string TextRTC {
            get { return textrtc; }
            set { textrtc = value; }
        }

        /// <summary>
        /// Reading Text gives the seconds value as an unsigned decimal string, so TOD#01:00:00
        /// reads as 3600. Assigned values are discarded, and the literal form stays in TextRTC.
        /// </summary>
        public string Text {
            get { return ((UInt32)GetInt()).ToString(); }
            set {
            }
        }

        public int GetInt() {

            Match _match = null;
            int _year = 0, _month = 0, _day = 0, _hour = 0, _minute = 0, _second = 0;
            try {
                // The type name is upper-cased, so the match ignores case. A null type matches no
                // case and yields 0. The DT label is accepted here as well as DATE_AND_TIME.
                switch (Type?.DataType?.Text?.ToUpper()) {
                case "DATE_AND_TIME":
                case "DT":
                    if ((_match = Regex_DT.Match(this.TextRTC)).Success
                        && int.TryParse(_match.Groups[1].Value, out _year)
                        && int.TryParse(_match.Groups[2].Value, out _month)
                        && int.TryParse(_match.Groups[3].Value, out _day)
                        && int.TryParse(_match.Groups[4].Value, out _hour)
                        && int.TryParse(_match.Groups[5].Value, out _minute)
                        && int.TryParse(_match.Groups[6].Value, out _second)) {
                        var _date_begin = new DateTime(2000, 1, 1, 0, 0, 0);
                        var _date_end = new DateTime(_year, _month, _day, _hour, _minute, _second);
                        var _timespan = (_date_end - _date_begin);
                        // The double is cast to uint and then to int, so a count above
                        // int.MaxValue keeps its bit pattern. GetLong, GetFloat and GetDouble cast
                        // back to uint to recover it.
                        return (int)(uint)_timespan.TotalSeconds;
                    }
                    break;

                case "DATE":
                    if ((_match = Regex_D.Match(this.TextRTC)).Success
                        && int.TryParse(_match.Groups[1].Value, out _year)
                        && int.TryParse(_match.Groups[2].Value, out _month)
                        && int.TryParse(_match.Groups[3].Value, out _day)) {
                        var _date_begin = new DateTime(2000, 1, 1, 0, 0, 0);
                        var _date_end = new DateTime(_year, _month, _day, 0, 0, 0);
                        var _timespan = (_date_end - _date_begin);
                        return (int)(uint)_timespan.TotalSeconds;
                    }
                    break;

                case "TIME_OF_DAY":
                    if ((_match = Regex_TOD.Match(this.TextRTC)).Success
                        && int.TryParse(_match.Groups[1].Value, out _hour)
                        && int.TryParse(_match.Groups[2].Value, out _minute)
                        && int.TryParse(_match.Groups[3].Value, out _second)) {
                        // Only the time fields vary on the base day. An hour of 24 or more makes
                        // the DateTime constructor throw, and the catch turns that into 0.
                        var _date_begin = new DateTime(2000, 1, 1, 0, 0, 0);
                        var _date_end = new DateTime(2000, 1, 1, _hour, _minute, _second);
                        var _timespan = (_date_end - _date_begin);
                        return (int)(uint)_timespan.TotalSeconds;
                    }
                    break;
                }
                return 0;
            }
            catch (Exception) {
                return 0;
            }
        }

        public long GetLong() {
            var _int = GetInt();
            return (uint)_int;
        }

        public float GetFloat() {

            return (uint)GetInt();
        }

        public double GetDouble() {

            return (uint)GetInt();
        }

        /// <summary>
        /// These literals have no string form.
        /// </summary>
        public string GetString() {
            return String.Empty;
        }
    }
}
