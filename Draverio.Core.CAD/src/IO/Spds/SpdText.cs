/*
 * Serializable text record: the string, its font as family name, style name, OpenType weight and
 * stretch, its size, and the boundary rectangle. SpdWriter takes the font values from a CADText's
 * typeface, with family and style stored as their ToString text.
 */
using System;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.IO.Spds
{
    //属性文本
    [Serializable]
    public struct SpdText : ISpdShapeInfo
    {
        private string text;   //属性文本
        private string familyname;
        private string fontstyle;
        /// <summary>
        /// These numbers come from WPF's ToOpenTypeWeight and ToOpenTypeStretch: weight 400 is
        /// normal and 700 is bold, and stretch runs from 1 to 9 with 5 as normal.
        /// </summary>
        private int openfontweight;
        private int openfontstretch;

        private float fontsize; //属性文本字号
        
        private RectF boundary;

        public SpdText(string _text,string _familyname,string _fontstyle,int _openfontweight,int _openfontstretch,float _fontsize,RectF _boundary)
        {
            text = _text;
            familyname = _familyname;
            fontstyle = _fontstyle;
            openfontweight = _openfontweight;
            openfontstretch = _openfontstretch;
            fontsize = _fontsize;
            boundary = _boundary;
        }

        public SpdShapeType Type
        {
            get
            {
                return SpdShapeType.Text;
            }
        }

        public string Text { get { return text; } }
        public string FamilyName { get { return familyname; } }
        public string FontStyle { get { return fontstyle; } }
        public int OpenFontWeight { get { return openfontweight; } }
        public int OpenFontStretch { get { return openfontstretch; } }
        public float FontSize { get { return fontsize; } }
        
        public RectF Boundary { get { return boundary; } }
    }
}
