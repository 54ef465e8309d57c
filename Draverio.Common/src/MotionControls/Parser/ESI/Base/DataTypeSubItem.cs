/*
 * Holds one entry read from XML: an index, a name, a type, a bit size and a bit offset, plus
 * optional comments, flags and properties. Load fills the fields from child elements and leaves
 * each optional one null when it is absent. Clone copies the lists into new ones, and Dispose
 * clears them and drops them.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	public struct DataTypeSubItem : ICloneable, IDisposable {
		private HexDecValue? _subIdx;
		private string _name;
		private string _type;
		private int _bitSize;
		private int _bitOffs;
		private List<NameType> _comments;
		private List<PropertyType> _properties;
		private Access_Flag? _access;
		private Category_Flag? _category;
		private PdoMapping_Flag? _pdoMapping;

		public HexDecValue? SubIdx {
			get {
				return this._subIdx;
			}
		}
		public string Name {
			get {
				return this._name;
			}
		}
		public string Type {
			get {
				return this._type;
			}
		}
		public int BitSize {
			get {
				return this._bitSize;
			}
		}
		public int BitOffs {
			get {
				return this._bitOffs;
			}
		}

		public List<NameType> Comments {
			get {
				return this._comments;
			}
		}
		public List<PropertyType> Properties {
			get {
				return this._properties;
			}
		}
		public Access_Flag? Access {
			get {
				return this._access;
			}
		}
		public Category_Flag? Category {
			get {
				return this._category;
			}
		}
		public PdoMapping_Flag? PdoMapping {
			get {
				return this._pdoMapping;
			}
		}

		/// <summary>
		/// Name, Type, BitSize and BitOffs are required. A missing one makes .Value throw on null,
		/// and non-numeric bit values make Int32.Parse throw.
		/// </summary>
		public static DataTypeSubItem Load(XElement ele) {
			DataTypeSubItem v;

			v = new DataTypeSubItem { };

			XElement vele;

			if ((vele = ele.Element("SubIdx")) != null) {
				v._subIdx = HexDecValue.Parse(vele.Value);
			}

			v._name = ele.Element("Name").Value;
			v._type = ele.Element("Type").Value;

			var vcomments = ele.Elements("Comment");
			XElement vFlags;
			XElement vProperties;

			// With no Comment elements the list stays null rather than empty, so callers must
			// check Comments for null. The same holds for Properties.
			if (vcomments.Count() > 0) {
				v._comments = new List<NameType>();

				foreach (var vcomment in vcomments) {
					v._comments.Add(NameType.Load(vcomment));
				}
			}

			v._bitSize = Int32.Parse(ele.Element("BitSize").Value);
			v._bitOffs = Int32.Parse(ele.Element("BitOffs").Value);

			// Each flag is parsed only when its element is present. An unknown Access or Category
			// name throws from FlagHelper.
			if ((vFlags = ele.Element("Flags")) != null) {
				XElement vflag;
				if ((vflag = vFlags.Element("Access")) != null) {
					v._access = FlagHelper.ParseAccess(vflag.Value);
				}
				if ((vflag = vFlags.Element("Category")) != null) {
					v._category = FlagHelper.ParseCategory(vflag.Value);
				}
				if ((vflag = vFlags.Element("PdoMapping")) != null) {
					v._pdoMapping = FlagHelper.ParsePdoMap(vflag.Value);
				}
			}

			if ((vProperties = ele.Element("Properties")) != null) {
				var props = vProperties.Elements("Property");

				if (props.Count() > 0) {
					v._properties = new List<PropertyType>();

					foreach (var prop in props) {
						v._properties.Add(PropertyType.Load(prop));
					}
				}
			}

			return v;
		}

		/// <summary>
		/// NameType and PropertyType are structs, so copying them into fresh lists gives a clone
		/// whose lists can change without touching the original.
		/// </summary>
		public object Clone() {
			DataTypeSubItem v;

			v = new DataTypeSubItem { };

			v._subIdx = this._subIdx;
			v._name = this._name;
			v._type = this._type;
			v._bitSize = this._bitSize;
			v._bitOffs = this._bitOffs;

			if (this._comments != null) {
				v._comments = new List<NameType>();
				foreach (var comment in this._comments) {
					v._comments.Add(comment);
				}
			}
			
			if (this._properties != null) {
				v._properties = new List<PropertyType>();
				foreach (var prop in this._properties) {
					v._properties.Add(prop);
				}
			}

			v._access = this._access;
			v._category = this._category;
			v._pdoMapping = this._pdoMapping;

			return v;
		}

		/// <summary>
		/// Because this is a struct, plain assignment copies share the same list objects. Clearing
		/// here therefore also empties the lists those copies see; only copies made by Clone keep
		/// their own.
		/// </summary>
		public void Dispose() {
			this._properties?.Clear();
			this._comments?.Clear();

			this._properties = null;
			this._comments = null;
		}
	}
}
