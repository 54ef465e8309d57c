/*
 * Holds one immutable hit-test result from a ladder scan: the kind of hit, the value and unit that
 * were hit, and the text shown there with its alignment.
 */
using System.Windows;
using Draverio.Common.UI;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// 梯形图扫描的命中测试结果
	/// </summary>
	public class LadScanHitTest
	{
		private Enum_LadScanHitTest e;
		private ILadVal? val;
		private ILadUnit? unit;
		private string text;
		private TextAlignment textalign;
		/// <summary>
		/// Built from a value, the unit is taken from the value's parent; built from a unit, the
		/// value stays null.
		/// </summary>
		public LadScanHitTest(Enum_LadScanHitTest _e, ILadVal? _val, string _text, TextAlignment _textalign)
		{
			e = _e; val = _val; unit = val?.Parent; text = _text; textalign = _textalign;
		}
		public LadScanHitTest(Enum_LadScanHitTest _e, ILadUnit? _unit, string _text, TextAlignment _textalign)
		{
			e = _e; val = null; unit = _unit; text = _text; textalign = _textalign;
		}
		public Enum_LadScanHitTest E
		{
			get { return e; }
		}
		public ILadVal? Val
		{
			get { return val; }
		}
		public ILadUnit? Unit
		{
			get { return unit; }
		}
		public string Text
		{
			get { return text; }
		}
		public TextAlignment TextAlign
		{
			get { return textalign; }
		}
	}
}
