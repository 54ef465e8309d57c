/*
 * Holds one hit region of an SFC view object: its kind, owning view, the object it refers to,
 * optional caption text and a rectangle relative to the owner. GetLocation turns that relative
 * rectangle into layout coordinates by offsetting it with the owner's own location.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.SFCs;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.SFCs
{
	/// <summary>
	///判定領域
	/// </summary>
	public class PouSfcJudgeZone : IPouSfcJudgeZone
	{
		public PouSfcJudgeZone( PouSfcViewObject _parent )
		{
			this.parent = _parent;
		}

		//変数
		private Draverio.Common.Programs.CodeSys.SFCs.Enum_PouSfcJudgeZone e;
		private PouSfcViewObject parent;
		private Rect rect;
		private FormattedText text;
		private IPouSfcObj obj;

		//プロパティ
		public Enum_PouSfcJudgeZone E 
		{
			get
			{
				return this.e;
			}
			set
			{
				this.e = value;
			}
		}
		public PouSfcViewObject Parent
		{
			get
			{
				return parent;
			}
		}
		/// <summary>
		/// The explicit interface member returns the same parent field, typed as the interface.
		/// </summary>
		IPouSfcViewObject IPouSfcJudgeZone.Parent
		{
			get
			{
				return parent;
			}
		}
		public Rect Rect
		{
			get
			{
				return this.rect;
			}
			set
			{
				this.rect = value;
			}
		}
		public FormattedText Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}
		public IPouSfcObj Obj
		{
			get
			{
				return this.obj;
			}
			set
			{
				this.obj = value;
			}
		}

		/// <summary>
		///座標取得
		/// </summary>
		/// <returns></returns>
		public Rect GetLocation()
		{
			// Without an owner, the stored rectangle is already treated as absolute.
			if ( parent == null ) return rect;
			Rect rootrect = parent.GetLocation();
			Rect ret = rect;
			// Only the position is shifted and the size is kept. A zone at (5,10) sized 20×8
			// inside an owner at (100,50) gives (105,60) sized 20×8.
			ret.X += rootrect.X;
			ret.Y += rootrect.Y;
			return ret;
		}
	}
}
