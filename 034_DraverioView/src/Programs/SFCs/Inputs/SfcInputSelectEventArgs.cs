using System;
using Draverio.Common.Programs.SFCs;

namespace Draverio.View.Programs.SFCs.Inputs
{
    public class SfcInputSelectEventArgs : EventArgs
    {
        public SfcInputSelectEventArgs(ISfcType _type)
        {
            Type = _type;
        }

        public ISfcType Type { get; private set; }

        /// <summary>
        /// Only the three step types map to a line mode. Every other type, and a null Type, selects
        /// Cursor.
        /// </summary>
        public Enum_SfcDrawingLineObject GetDrawingLineEnum()
        {
            switch (Type?.E)
            {
                case Enum_SfcType.StepPrevious:
                    return Enum_SfcDrawingLineObject.LineB;
                case Enum_SfcType.StepActivity:
                    return Enum_SfcDrawingLineObject.LineC;
                case Enum_SfcType.StepNext:
                    return Enum_SfcDrawingLineObject.LineA;
                default:
                    return Enum_SfcDrawingLineObject.Cursor;
            }
        }
    }
}
