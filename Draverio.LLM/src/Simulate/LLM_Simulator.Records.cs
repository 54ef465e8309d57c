using Draverio.Common.Converters.Objects;
using Draverio.Common.Files.Json;
using Draverio.Common.Programs.Values;
using Draverio.LLM.Values;
using System;
using System.Globalization;

namespace Draverio.LLM.Simulate
{
    public partial class LLM_Simulator
    {
        /// <summary>
        /// Writes one viewport's values at snapshot index into the "values" array, one item per
        /// variable in the form an input file uses: [name, value, type]. A DWORD or FLOAT held in
        /// two words (low word first) is one item at the first offset; X and Y are named in octal,
        /// as AnaName reads them.
        /// </summary>
        private void SaveSnapRecord(JsonTextWriter jw, int index, LLM_ValRange v)
        {
            if (index < 0 || index >= v.Records.Count) return;
            Array rec = v.Records[index];
            for (int i = 0; i < rec.Length; i++)
            {
                LLM_DataType dt = (v.DataTypes != null && i < v.DataTypes.Length) ? v.DataTypes[i] : LLM_DataType.WORD;
                int idx = v.OffsetMin + i;
                string value;
                object o = rec.GetValue(i);
                if (o is bool b)
                {
                    value = b ? "TRUE" : "FALSE";
                }
                else if (o is short s && (dt == LLM_DataType.DWORD || dt == LLM_DataType.FLOAT) && i + 1 < rec.Length)
                {
                    int bits = (ushort)s | ((short)rec.GetValue(i + 1) << 16);
                    value = dt == LLM_DataType.DWORD ? bits.ToString()
                        : BitConverter.Int32BitsToSingle(bits).ToString(CultureInfo.InvariantCulture);
                    i++;
                }
                else
                {
                    value = Convert.ToString(o, CultureInfo.InvariantCulture);
                }
                Enum_IValBaseType e = v.Bas.E;
                string name = (e == Enum_IValBaseType.X || e == Enum_IValBaseType.Y)
                    ? e.ToString() + QConverters.SXY.ToSource(idx) : e.ToString() + idx;
                jw.WriteStartArray(false);
                jw.WriteValue(name);
                jw.WriteValue(value);
                jw.WriteValue(dt.ToString());
                jw.WriteEndArray(true);
            }
        }
    }
}
