/*
 * Rotates a target about a chosen point in two stages, each stage a separate RotateStep object.
 * Step 0 stores the base point from the parsed input; step 1 turns the angle in degrees into a
 * guide line from that point and, when the target is an ICADTransformGroup, sets a rotation matrix
 * on it as a live preview. Next and Previous build new instances on the same target and copy
 * basepoint and rotateangle across, so both values survive moving between stages. Finishing step 1
 * hands the group to StackTransform and ends the sequence. SetTarget lets the caller swap the
 * target object.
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
	/// <summary>
	/// Two-step rotation: step 0 picks the base point, step 1 takes the angle and previews the
	/// rotation.
	/// </summary>
	public class RotateStep : CADEditingFromBasePointStep, ITransformStep
	{
		/// <summary>
		/// Centre of rotation; stays (0,0) until step 0 receives input, then Next and Previous copy
		/// it into each new step.
		/// </summary>
		private PointF basepoint;
		/// <summary>
		/// Last angle in degrees; InputBack returns it in the angle stage.
		/// </summary>
		private float rotateangle;
		/// <summary>
		/// Each constructor creates a fresh guide line, which Next and Previous then reset to the
		/// base point.
		/// </summary>
		private ICADLine baseline;

		public RotateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
			: base(_command, _cad, _target, _step)
		{
			this.baseline = new CADLine();
		}

		/// <summary>
		/// Step 0 is the base point stage; every other step value, including any above 1, counts as
		/// the angle stage.
		/// </summary>
		public Enum_RotateStepMode Mode
		{
			get
			{
				switch (this.step)
				{
					case 0:
						return Enum_RotateStepMode.BasePoint;
					default:
						return Enum_RotateStepMode.RotateAngle;
				}
			}
		}

		public override Enum_EditingStepInputType InputType
		{
			get
			{
				switch (this.Mode)
				{
					case Enum_RotateStepMode.BasePoint:
						return Enum_EditingStepInputType.Point;
					default:
						return Enum_EditingStepInputType.Angle;
				}
			}
		}

		/// <summary>
		/// The target stays hidden while only the base point is being picked.
		/// </summary>
		public override bool ShowTarget
		{
			get
			{
				switch (this.Mode)
				{
					case Enum_RotateStepMode.BasePoint:
						return false;
				}
				return true;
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
					case Enum_RotateStepMode.BasePoint:
						str0 = Mp.MC_CAD_Msg59;
						break;
					case Enum_RotateStepMode.RotateAngle:
						str0 = Mp.MC_CAD_Msg64;
						break;
				}
				
				// In the angle stage InputType is Angle, so the suffix becomes " (°)".
				switch (this.Mode)
				{
					case Enum_RotateStepMode.RotateAngle:
						switch (this.InputType)
						{
							case Enum_EditingStepInputType.Angle:
								str1 = string.Format(" (°)");
								break;
							case Enum_EditingStepInputType.Point:
								str1 = string.Format(" ({0})", Mp.MC_CAD_Msg9);
								break;
						}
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
				switch (this.Mode)
				{
					case Enum_RotateStepMode.RotateAngle:
						return new ICADObject[] { this.baseline };
				}

				return new ICADObject[0];
			}
		}

		/// <summary>
		/// One pen is returned in every mode, even while Auxiliaries is empty in the base point
		/// stage.
		/// </summary>
		public override IList<PenF> AuxiliaryPens
		{
			get
			{
				return new PenF[] { CADEditor.AuxPen0 };
			}
		}

		/// <summary>
		/// Only the target is replaced; the base point, angle and guide line keep their values.
		/// </summary>
		public void SetTarget(ICADObject obj)
		{
			this.target = obj;
		}

		public override PointF GetBasePoint()
		{
			return this.basepoint;
		}

		public override void InputModify(object[] ps)
		{
			float l = 0;
			float r = 0;
			PointF p = default(PointF);
			this.InputAnalyze(ps, out p, out r, out l);
			// Stored in every mode so InputBack and the next step still get the last angle.
			this.rotateangle = r;
			
			switch (this.Mode)
			{
				case Enum_RotateStepMode.BasePoint:
					this.basepoint = p;
					break;
				case Enum_RotateStepMode.RotateAngle:
					// Degrees to radians, e.g. 90 gives π/2, so cos is 0 and sin is 1 and the
					// guide line runs along +Y.
					double radian = r * Math.PI / 180.0D;
					double sin = Math.Sin(radian);
					double cos = Math.Cos(radian);
					this.baseline.StartPoint = new PointF(this.basepoint.X, this.basepoint.Y);
					// The guide line reaches far out along the angle so it spans the visible view.
					this.baseline.EndPoint = new PointF(this.basepoint.X + (float)cos * 10000000000, this.basepoint.Y + (float)sin * 10000000000);
					
					if (this.target is ICADTransformGroup)
					{
						ICADTransformGroup tg = (ICADTransformGroup)this.target;
						// Built from identity on each input, so a new angle replaces the previous
						// preview instead of adding to it.
						MatrixF t = MatrixF.Identity;
						// Negated angle so the preview turns the way the guide line points under
						// this drawing's axis convention.
						t.RotateAt(-r, this.basepoint.X, this.basepoint.Y);
						tg.Transform = t;
					}
					break;
			}
		}

		public override object[] InputBack()
		{
			switch (this.Mode)
			{
				case Enum_RotateStepMode.BasePoint:
					return this.Mouse2Input(this.basepoint);
				default:
					return new object[] { this.rotateangle };
			}
		}

		public override void InputSelect(int index)
		{

		}

		/// <summary>
		/// Only step 1 commits; from step 0 a new angle stage is returned.
		/// </summary>
		public override CADEditingStep Next()
		{
			if (this.step == 1)
			{
				if (this.target is ICADTransformGroup)
				{
					ICADTransformGroup tg = (ICADTransformGroup)this.target;
					// The transform is committed only when the angle step finishes; earlier
					// previews only set tg.Transform.
					this.cad.StackTransform(tg);
				}
				return null;
			}
			RotateStep rs = new RotateStep(this.command, cad, this.target, step + 1);
			rs.basepoint = this.basepoint;
			rs.rotateangle = this.rotateangle;
			// The new step starts with a zero-length guide line at the base point until an angle
			// is entered.
			rs.baseline.StartPoint = new PointF(this.basepoint.X, this.basepoint.Y);
			rs.baseline.EndPoint = rs.baseline.StartPoint;
			return rs;
		}

		public override CADEditingStep Previous()
		{
			// Step 0 has no earlier stage, so returning null leaves the sequence.
			if (this.step == 0)
			{
				return null;
			}
			RotateStep rs = new RotateStep(this.command, cad, this.target, this.step - 1);
			rs.basepoint = this.basepoint;
			rs.rotateangle = this.rotateangle;
			rs.baseline.StartPoint = new PointF(this.basepoint.X, this.basepoint.Y);
			rs.baseline.EndPoint = rs.baseline.StartPoint;
			return rs;
		}

		public override void Cancel()
		{

		}
	}
}
