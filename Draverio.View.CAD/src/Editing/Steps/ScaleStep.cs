/*
 * Scales a target uniformly about a chosen point in two stages, each a separate ScaleStep. Step 0
 * takes the base point as a PointF; step 1 takes a float factor, typed or derived from the pointer
 * by Mouse2Input, and sets a scale matrix on an ICADTransformGroup target as a preview. Next and
 * Previous copy basepoint and scalefactor into the new step. Finishing step 1 passes the group to
 * StackTransform and returns null.
 */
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
	/// <summary>
	/// Two-step scale: step 0 picks the base point, step 1 takes a uniform factor applied about it.
	/// </summary>
	public class ScaleStep : CADEditingStep, ITransformStep
	{
		/// <summary>
		/// Scaling centre; (0,0) until a PointF arrives in step 0.
		/// </summary>
		private PointF basepoint;
		/// <summary>
		/// Last pointer position seen by Mouse2Input and returned by MouseBack; Next and Previous
		/// do not copy it.
		/// </summary>
		private PointF mousepoint;
		/// <summary>
		/// Starts at 0, so InputBack in step 1 yields 0 before any factor is entered.
		/// </summary>
		private float scalefactor;

		public ScaleStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
			: base(_command, _cad, _target, _step)
		{

		}

		/// <summary>
		/// Any step other than 0 is the factor stage.
		/// </summary>
		public Enum_ScaleStepMode Mode
		{
			get
			{
				switch (this.step)
				{
					case 0:
						return Enum_ScaleStepMode.BasePoint;
					default:
						return Enum_ScaleStepMode.ScaleFactor;
				}
			}
		}

		public override Enum_EditingStepInputType InputType
		{
			get
			{
				switch (this.Mode)
				{
					case Enum_ScaleStepMode.BasePoint:
						return Enum_EditingStepInputType.Point;
					default:
						return Enum_EditingStepInputType.Length;
				}
			}
		}

		public override bool ShowTarget
		{
			get
			{
				switch (this.Mode)
				{
					case Enum_ScaleStepMode.ScaleFactor:
						return true;
				}
				return false;
			}
		}

		public override string InputDescription
		{
			get
			{
				string str0 = string.Empty;
				string str1 = string.Empty;
				switch (this.Mode)
				{
					case Enum_ScaleStepMode.BasePoint:
						str0 = Mp.MC_CAD_Msg59;
						break;
					case Enum_ScaleStepMode.ScaleFactor:
						str0 = Mp.MC_CAD_Msg65;
						break;
				}
				return str0 + str1;
			}
		}

		public override IList<string> InputSelectList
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

		public void SetTarget(ICADObject obj)
		{
			this.target = obj;
		}
		
		/// <summary>
		/// Input that is empty or of the wrong type is ignored, leaving the stored value unchanged.
		/// </summary>
		public override void InputModify(object[] ps)
		{
			switch (this.Mode)
			{
				case Enum_ScaleStepMode.BasePoint:
					if (ps.Length >= 1 &&
						ps[0] is PointF)
					{
						this.basepoint = (PointF)ps[0];
					}
					break;
				case Enum_ScaleStepMode.ScaleFactor:
					if (ps.Length >= 1 &&
						ps[0] is float)
					{
						this.scalefactor = (float)ps[0];

						// Preview only; the transform is committed in Next when step 1 ends.
						if (this.target is ICADTransformGroup)
						{
							ICADTransformGroup tg = (ICADTransformGroup)this.target;
							// Rebuilt from identity each time, so a new factor replaces the old
							// preview; e.g. factor 2 about (10,10) maps (20,10) to (30,10).
							MatrixF t = MatrixF.Identity;
							t.ScaleAt(this.scalefactor, this.scalefactor, this.basepoint.X, this.basepoint.Y);
							tg.Transform = t;
						}
					}
					break;
			}
		}

		public override object[] InputBack()
		{
			switch (this.Mode)
			{
				case Enum_ScaleStepMode.BasePoint:
					return this.Mouse2Input(this.basepoint);
				default:
					return new object[] { scalefactor };
			}
		}

		public override void InputSelect(int index)
		{

		}

		/// <summary>
		/// The pointer position is kept before conversion so MouseBack can report it later.
		/// </summary>
		public override object[] Mouse2Input(PointF p)
		{
			this.mousepoint = p;
			switch (this.InputType)
			{
				case Enum_EditingStepInputType.Point:
					return new object[] { p };
				case Enum_EditingStepInputType.Length:
					// Mouse distance from the base point divided by 100 becomes the factor, e.g.
					// 250 units gives 2.5.
					return new object[] { (p - this.basepoint).Length / 100 };
			}
			return new object[0];
		}

		public override PointF MouseBack()
		{
			return this.mousepoint;
		}

		public override CADEditingStep Next()
		{
			// Finishing step 1 pushes the transform and ends the sequence by returning null.
			if (this.step == 1)
			{
				if (this.target is ICADTransformGroup)
				{
					ICADTransformGroup tg = (ICADTransformGroup)this.target;
					this.cad.StackTransform(tg);
				}
				return null;
			}
			// A fresh step starts with mousepoint at its default, since only basepoint and
			// scalefactor carry over.
			ScaleStep rs = new ScaleStep(this.command, cad, this.target, step + 1);
			rs.basepoint = this.basepoint;
			rs.scalefactor = this.scalefactor;
			return rs;
		}

		public override CADEditingStep Previous()
		{
			// Step 0 has no earlier stage, so null is returned.
			if (this.step == 0)
			{
				return null;
			}
			ScaleStep rs = new ScaleStep(this.command, cad, this.target, this.step - 1);
			rs.basepoint = this.basepoint;
			rs.scalefactor = this.scalefactor;
			return rs;
		}

		public override void Cancel()
		{

		}
	}
}
