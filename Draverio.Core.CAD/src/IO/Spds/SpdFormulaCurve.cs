/*
 * Serializable record of a curve given by formula text and by the range of its variable,
 * StartValue to EndValue; SpdReader turns it into a CADFormulaCurve.
 */
using System;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.IO.Spds
{
    //结构公式曲线

    [Serializable]
    public struct SpdFormulaCurve : ISpdShapeInfo
    {
        /// <summary>
        /// As SpdWriter writes it, the text begins with "x=" or "y=" before the formula itself.
        /// </summary>
        private string formulatext;
        private float startvalue;
        private float endvalue;

        public SpdFormulaCurve(string _formulatext, float _startvalue, float _endvalue)
        {
            formulatext = _formulatext;
            startvalue = _startvalue;
            endvalue = _endvalue;
        }

        public SpdShapeType Type
        {
            get
            {
                return SpdShapeType.FormulaCurve;
            }
        }

        public string FormulaText { get { return formulatext; } }
        public float StartValue { get { return startvalue; } }
        public float EndValue { get { return endvalue; } }
    }
}
