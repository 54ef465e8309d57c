/*
 * Event data for an SFC input selection, carrying the chosen ISfcType. GetDrawingLineEnum maps the
 * three line types to their matching drawing-line values; every other type, and a null Type,
 * yields None.
 */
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

        public Enum_SfcDrawingLineObject GetDrawingLineEnum()
        {
            switch (Type?.E)
            {
                case Enum_SfcType.HLine1:
                    return Enum_SfcDrawingLineObject.HLine1;
                case Enum_SfcType.HLine2:
                    return Enum_SfcDrawingLineObject.HLine2;
                case Enum_SfcType.VLine:
                    return Enum_SfcDrawingLineObject.VLine;
                default:
                    return Enum_SfcDrawingLineObject.None;
            }
        }
    }
}
