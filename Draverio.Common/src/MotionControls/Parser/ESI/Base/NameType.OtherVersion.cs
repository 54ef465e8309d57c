/*
 * Holds the text of an XML element together with its optional LcId attribute, parsed as an
 * integer.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base
{
    using System;
    using System.Xml.Linq;

    [Serializable]
    public struct NameType
    {

        [NonSerialized]
        public static NameType Empty = new NameType { _content = "" };

        /// <summary>
        /// Not serialized, so a serialized and restored value comes back with LcId null and only
        /// Content kept.
        /// </summary>
        [NonSerialized]
        private int?    _lcId;
        private string  _content;

        public int?     LcId => _lcId;
        public string   Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }



        /// <summary>
        /// XElement.Value joins the text of all descendants, so any nested child elements add their
        /// text to Content.
        /// </summary>
        public static NameType Load(XElement ele)
        {
            var result = new NameType();
            #region Attributes
            result._content = ele.Value;
            var atr_lcid = ele.Attribute("LcId");
            if (atr_lcid != null)
            {
                // int.Parse throws on non-numeric or out-of-range text; an absent attribute leaves
                // LcId null.
                result._lcId = int.Parse(atr_lcid.Value);
            }
            #endregion
            #region Elements
            #endregion
            return result;
        }

        /// <summary>
        /// Gives null for a default-constructed value, because only Load and Empty set the content.
        /// </summary>
        public override string ToString()
        {
            return _content;
        }

    }
}
