/*
 * Reads a property from an XML element: a required Name child, plus optional Value and Desc
 * children, with Desc loaded as a NameType.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base
{
    using System.Xml.Linq;

    public struct PropertyType
    {
        private string  _name;
        private string  _value;
        private NameType? _desc;

        public string       Name    => _name;
        public string       Value   => _value;
        public NameType?    Desc    => _desc;

        public static PropertyType Load(XElement ele)
        {
            var result = new PropertyType();
            #region Attributes
            #endregion
            #region Elements
            // Element returns null when Name is missing, so this line then throws
            // NullReferenceException.
            result._name = ele.Element("Name").Value;
            var e_Value = ele.Element("Value");
            // A missing Value child leaves Value null, while an empty one gives an empty string.
            if (e_Value != null)
            {
                result._value = e_Value.Value;
            }
            var e_Desc = ele.Element("Desc");
            // Desc stays null when the element has no Desc child.
            if (e_Desc != null)
            {
                result._desc = NameType.Load(e_Desc);
            }
            #endregion
            return result;
        }

    }
}
