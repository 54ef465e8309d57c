/*
 * Reads an array's lower bound and element count from the LBound and Elements child elements of an
 * XML node. A missing child, or text that isn't an integer, throws from the lookup or from
 * Int32.Parse.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base {
	using System;
	using System.Xml.Linq;

	public struct ArrayInfo {
		private Int32 _lBound;
		private Int32 _elements;

		public Int32 LBound {
			get {
				return this._lBound;
			}
		}
		public Int32 Elements {
			get {
				return this._elements;
			}
		}

		public static ArrayInfo Load(XElement ele) {
			ArrayInfo v;

			v._lBound = Int32.Parse(ele.Element("LBound").Value);
			v._elements = Int32.Parse(ele.Element("Elements").Value);

			return v;
		}
	}
}
