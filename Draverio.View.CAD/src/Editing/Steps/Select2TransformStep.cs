/*
 * Lets the user pick objects for a transform through a chain of click steps. A click on an object
 * adds it to the editor's selection; a click on empty space starts a rubber-band rectangle, and
 * the next click closes it and adds the objects it covers. Each Next returns a new step that
 * carries the multi-select flag forward, so the rectangle's state lives in that flag and in the
 * editor's shared selecting rectangle.
 */
using System;

using System.Collections.Generic;

using Draverio.Common;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;

using GL = Draverio.GL;
using Mp=Draverio.Common.Properties.Resources;

namespace Draverio.View.CAD.Editing.Steps
{
	public class Select2TransformStep : CADEditingStep
	{
		private CADEditor editor;
		/// <summary>
		/// The editor's own selecting rectangle, shared by every step in the chain, so the
		/// visibility and start point set in one step are still there for the next.
		/// </summary>
		private CADSelectingRect rectview;
		/// <summary>
		/// Handed unchanged to every step that Next builds.
		/// </summary>
		private ITransformStep nextstep;
		private PointF hitpoint;
		/// <summary>
		/// True between the click that starts a rectangle and the click that closes it; the
		/// constructor clears it and Next sets it on the step it returns.
		/// </summary>
		private bool ismultiselecting;
		private bool iscollection;
		
		public Select2TransformStep(IMCommand _command, ICAD _cad, CADEditor _editor, ITransformStep _nextstep)
			: base(_command, _cad, null, 0)
		{
			this.editor = _editor;
			this.rectview = this.editor.selectingrect;
			this.nextstep = _nextstep;
			this.ismultiselecting = false;
		}

		public bool IsCollection
		{
			set
			{
				this.iscollection = value;
			}
			get
			{
				return this.iscollection;
			}
		}

		public override Enum_EditingStepInputType InputType
		{
			get
			{
				return Enum_EditingStepInputType.None;
			}
		}

		public override bool ShowTarget
		{
			get
			{
				return false;
			}
		}

		public override string InputDescription
		{
			get
			{
				return Mp.MC_CAD_Msg50;
			}
		}

		public override IList<string> InputSelectList
		{
			get
			{
				return new string[0];
			}
		}

		public override IList<Type> InputTypeList
		{
			get
			{
				return new Type[0];
			}
		}

		public override IList<string> InputNameList
		{
			get
			{
				return new string[0];
			}
		}

		public override IList<ICADObject> Auxiliaries
		{
			get
			{
				return new ICADObject[0];
			}
		}

		public override IList<PenF> AuxiliaryPens
		{
			get
			{
				return new PenF[0];
			}
		}

		public override void MouseModify(PointF p)
		{
			this.hitpoint = p;
			// The rectangle follows the pointer only while a rectangle selection is open.
			if (this.ismultiselecting)
			{
				this.rectview.EndPoint = p;
			}
		}

		public override void InputModify(object[] ps)
		{
			if (ps.Length < 1)
			{
				return;
			}
			if (!(ps[0] is PointF))
			{
				return;
			}
			this.hitpoint = (PointF)ps[0];
			if (this.ismultiselecting)
			{
				this.rectview.EndPoint = (PointF)ps[0];
			}
		}

		public override object[] Mouse2Input(PointF p)
		{
			return new object[] { p };
		}

		public override object[] InputBack()
		{
			return new object[] { this.hitpoint };
		}

		public override PointF MouseBack()
		{
			return this.hitpoint;
		}

		public override void InputSelect(int index)
		{

		}

		public override CADEditingStep Next()
		{
			Select2TransformStep st = new Select2TransformStep(this.command, this.cad, this.editor, this.nextstep);
			if (!this.ismultiselecting)
			{
				// The editor's current hit object decides the case: none starts a rectangle at the
				// last hit point, and any other object is added to the selection at once.
				ICADObject hitobj = this.editor.HitObject;
				if (hitobj == null)
				{
					st.ismultiselecting = true;
					this.rectview.IsVisible = true;
					this.rectview.StartPoint = this.hitpoint;
				}
				else
				{
					st.ismultiselecting = false;
					this.rectview.IsVisible = false;
					this.editor.Select.Add(hitobj);
				}
			}
			else
			{
				st.ismultiselecting = false;
				this.rectview.IsVisible = false;
				// The rectangle's own IsHitFull decides which of the two selection calls receives
				// its bounds.
				if (this.rectview.IsHitFull())
				{
					this.editor.select.AddHitFull(this.rectview.GetRect());
				}
				else
				{
					this.editor.select.AddHitTest(this.rectview.GetRect());
				}
			}
			return st;
		}

		public override CADEditingStep Previous()
		{
			// Selection steps cannot go back, so there is no earlier step.
			return null;
		}

		public override void Cancel()
		{

		}
	}
}
