/*
 * Holds a name, an optional value and an optional description read from a property XML element.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base {
	using System.Xml.Linq;

	public struct PropertyType {
		private string _name;
		private string _value;
		private NameType? _desc;

		public string Name {
			get {
				return this._name;
			}
		}

		public string Value {
			get {
				return this._value;
			}
		}

		public NameType? Desc {
			get {
				return this._desc;
			}
		}

		/// <summary>
		/// Name is required and throws when missing. Value and Desc stay null when their elements
		/// are absent, and Desc is parsed as a NameType together with its LcId.
		/// </summary>
		public static PropertyType Load(XElement ele) {
			PropertyType v;
			XElement desc;

			v = new PropertyType { };
			v._name = ele.Element("Name").Value;

			XElement vele;

			if ((vele = ele.Element("Value")) != null) {
				v._value = vele.Value;
			}

			if ((desc = ele.Element("Desc")) != null) {
				v._desc = NameType.Load(desc);
			}

			return v;
		}
	}
}
