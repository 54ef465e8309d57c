/*
 * Holds an XML element's text together with its optional LcId attribute, both read by Load.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base {
	using System;
	using System.Xml.Linq;

	[Serializable]
	public struct NameType {
		/// <summary>
		/// Left out of serialization, so a serialized and restored copy has a null LcId.
		/// </summary>
		[NonSerialized]
		private int? _lcId;
		private string _content;

		public int? LcId {
			get {
				return this._lcId;
			}
		}

		public string Content {
			get {
				return this._content;
			}
			set {
				this._content = value;
			}
		}

		public static NameType Load(XElement ele) {
			NameType v;

			v = new NameType { };
			// XElement.Value joins all descendant text, so nested markup is flattened into the
			// content.
			v._content = ele.Value;

			XAttribute vlcId;

			if ((vlcId = ele.Attribute("LcId")) != null) {
				v._lcId = int.Parse(vlcId.Value);
			}

			return v;
		}

		public override string ToString() {
			return this._content;
		}

		[NonSerialized]
		public static NameType Empty = new NameType { _content = "" };
	}
}
