/*
 * Represents a literal constant in ST source. Parse picks a data type for a token by trying a
 * fixed list of types and keeping the first that accepts it. The token text is kept verbatim, and
 * GetInt, GetLong, GetFloat and GetDouble re-read that text on demand instead of storing a parsed
 * value. Setting DataType also rebuilds the inherited expression type, so the object Parse builds
 * has both in step. For C generation the constant emits its own text as the C name, with offset
 * zero.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Values;
using System;

namespace Draverio.Core.CodeSys.STs.Expressions
{
    public class StConst : StExpr, IStConst
    {
        /// <summary>
        /// Raw source token; ToString and every numeric accessor read from it.
        /// </summary>
        protected String text;
        protected ICsDataType datatype;

        /// <summary>
        /// Tries bool first, then signed before unsigned integer types in growing width, then float
        /// and double. The first TryParse that succeeds fixes the type. Examples: "-1" is INT;
        /// "40000" fails short and lands on UINT; "70000" is DINT; "3.5" fails every integer parse
        /// and becomes REAL. Returns null when nothing accepts the token, so callers must check the
        /// result.
        /// </summary>
        public static StConst Parse(string word)
        {
            ICsDataType datatype = null;

            bool ResultBool;
            if (bool.TryParse(word, out ResultBool))
            {
                datatype = new CsDataType(Enum_CsDataType.BOOL);
            }
            else
            {
                short ResultShort;
                if (short.TryParse(word, out ResultShort))
                {
                    datatype = new CsDataType(Enum_CsDataType.INT);
                }
                else
                {
                    ushort ResultUShort;
                    if (ushort.TryParse(word, out ResultUShort))
                    {
                        datatype = new CsDataType(Enum_CsDataType.UINT);
                    }
                    else
                    {
                        int ResultInt;
                        if (int.TryParse(word, out ResultInt))
                        {
                            datatype = new CsDataType(Enum_CsDataType.DINT);
                        }
                        else
                        {
                            uint ResultUInt;
                            if (uint.TryParse(word, out ResultUInt))
                            {
                                datatype = new CsDataType(Enum_CsDataType.UDINT);
                            }
                            else
                            {
                                long ResultLong;
                                if (long.TryParse(word, out ResultLong))
                                {
                                    datatype = new CsDataType(Enum_CsDataType.LINT);
                                }
                                else
                                {
                                    ulong ResultULong;
                                    if (ulong.TryParse(word, out ResultULong))
                                    {
                                        datatype = new CsDataType(Enum_CsDataType.ULINT);
                                    }
                                    else
                                    {
                                        float ResultFloat;
                                        // Only tokens with a decimal point or exponent, or
                                        // integers too large for ulong, get this far.
                                        if (float.TryParse(word, out ResultFloat))
                                        {
                                            datatype = new CsDataType(Enum_CsDataType.REAL);
                                        }
                                        else
                                        {
                                            double ResultDouble;
                                            if (double.TryParse(word, out ResultDouble))
                                            {
                                                datatype = new CsDataType(Enum_CsDataType.LREAL);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (datatype != null)
            {
                return new StConst()
                {
                    Text = word,
                    DataType = datatype,
                };
            }

            // Null means the token is not a literal of any supported type.
            return null;
        }


        public String Text { get { return text; } set { text = value; } }
        /// <summary>
        /// The setter also replaces the inherited type with a StType built from the new data type,
        /// or clears it on null, so assigning here keeps the two in step.
        /// </summary>
        public ICsDataType DataType { get { return datatype; } set { datatype = value; type = datatype != null ? new StType(datatype) : null; } }


        public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// Reads text as bool first (giving 1 or 0), then as int, then as uint. The uint branch is
        /// reached only for values above int.MaxValue that fit uint, and those are cast to int.
        /// Returns 0 when no parse succeeds, which looks the same as a literal 0.
        /// </summary>
        public int GetInt()
        {
            bool Result1;
            if (bool.TryParse(text, out Result1))
            {
                return Result1 ? 1 : 0;
            }

            int Result2;
            if (int.TryParse(text, out Result2))
            {
                return Result2;
            }

            uint Result3;
            if (uint.TryParse(text, out Result3))
            {
                return (int)Result3;
            }
            return 0;
        }

        /// <summary>
        /// Same order as GetInt at 64-bit width: bool, then long, then ulong for values above
        /// long.MaxValue. Returns 0 on failure.
        /// </summary>
        public long GetLong()
        {
            bool Result1;
            if (bool.TryParse(text, out Result1))
            {
                return Result1 ? 1 : 0;
            }

            long Result2;
            if (long.TryParse(text, out Result2))
            {
                return Result2;
            }

            ulong Result3;
            if (ulong.TryParse(text, out Result3))
            {
                return (long)Result3;
            }
            return 0;
        }

        /// <summary>
        /// Does not try bool, so "true" and "false" give 0 here, unlike the integer accessors.
        /// </summary>
        public float GetFloat()
        {
            float Result3;
            if (float.TryParse(text, out Result3))
            {
                return Result3;
            }
            return 0;
        }

        public double GetDouble()
        {
            double Result3;
            if (double.TryParse(text, out Result3))
            {
                return Result3;
            }
            return 0;
        }


        /// <summary>
        /// A literal needs no storage, so its C name is the token itself and the offset is 0;
        /// localpou is not used.
        /// </summary>
        public override void GenCNameAndOffset(IPou localpou)
        {
            CName = Text;
            COffset = 0;
        }
    }
}
