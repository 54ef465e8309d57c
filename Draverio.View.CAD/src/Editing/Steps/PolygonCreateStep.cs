/*
 * Walks a regular polygon being created through a numbered series of steps, each one a new
 * PolygonCreateStep holding the same target and a step index. The command and the step index pick
 * a Mode, and Mode then decides the input type, the prompt text, the input lists, the auxiliary
 * drawing and which property of the target InputModify writes. For the from-edge command the
 * series is edge count, edge start, edge end; for any other command it is edge count, center, a
 * vertex-or-edge toggle, then radius. Next adds the target to the CAD stack once the last mode is
 * reached, and Previous steps back down to step 0.
 */
using System;
using System.Collections.Generic;

using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;

using GL=Draverio.GL;

using Mp=Draverio.Common.Properties.Resources;

namespace Draverio.View.CAD.Editing.Steps
{
	public class PolygonCreateStep : CADEditingFromBasePointStep
	{
		/// <summary>
		/// Toggles between 0 and 1 in InputSelect and starts at 0 in every instance; Next and
		/// Previous build fresh steps, so the toggle is not carried from one step to another.
		/// </summary>
		private int inputselectindex;
		/// <summary>
		/// Line drawn from the center along the radius; it is created only when the step starts in
		/// Radius mode and stays null otherwise, which UpdateAuxiliary checks.
		/// </summary>
		private ICADObject radiusaux;

		public PolygonCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
			: base(_command, _cad, _target, _step)
		{
			// Mode reads the command and step handed to the base constructor, so the radius line
			// exists only for the step that draws it.
			if (Mode == Enum_PolygonStepMode.Radius)
			{
				radiusaux = new CADLine();
			}
		}

		public Enum_PolygonStepMode Mode
		{
			get
			{
				// A null Command makes this comparison false, so it falls to the center/radius
				// series below; in both series every step past the listed ones maps to the last
				// mode.
				if (this.Command?.E == Enum_MUICommand.CAD_CreatePolygonFromEdge)
				{
					switch (this.step)
					{
						case 0:
							return Enum_PolygonStepMode.EdgeNumber;
						case 1:
							return Enum_PolygonStepMode.EdgeStart;
						default:
							return Enum_PolygonStepMode.EdgeEnd;
					}
				}
				else
				{
					switch (this.step)
					{
						case 0:
							return Enum_PolygonStepMode.EdgeNumber;
						case 1:
							return Enum_PolygonStepMode.Center;
						case 2:
							return Enum_PolygonStepMode.VertexOrEdgeHitRadius;
						default:
							return Enum_PolygonStepMode.Radius;
					}
				}
			}
		}

		public override Enum_EditingStepInputType InputType
		{
			get
			{
				switch (this.Mode)
				{
					case Enum_PolygonStepMode.EdgeNumber:
						return Enum_EditingStepInputType.Number;
					// The vertex-or-edge choice is made through InputSelectList rather than typed
					// values, so this step asks for none.
					case Enum_PolygonStepMode.VertexOrEdgeHitRadius:
						return Enum_EditingStepInputType.None;
					case Enum_PolygonStepMode.Center:
					case Enum_PolygonStepMode.EdgeStart:
						return Enum_EditingStepInputType.Point;
					case Enum_PolygonStepMode.Radius:
						return Enum_EditingStepInputType.LengthAndAngle;
					// Among the modes Mode returns, only EdgeEnd reaches here: inputselectindex 0
					// asks for a length and angle, 1 for an absolute point.
					default:
						if (this.inputselectindex == 0)
						{
							return Enum_EditingStepInputType.LengthAndAngle;
						}
						else
						{
							return Enum_EditingStepInputType.Point;
						}
				}
			}
		}

		public override bool ShowTarget
		{
			get
			{
				switch (this.Mode)
				{
					// Only the last mode of each series, Radius or EdgeEnd, shows the target.
					case Enum_PolygonStepMode.Radius:
					case Enum_PolygonStepMode.EdgeEnd:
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
					case Enum_PolygonStepMode.EdgeNumber:
						str0 = Mp.MC_CAD_Msg37;
						break;
					case Enum_PolygonStepMode.Center:
						str0 = Mp.MC_CAD_Msg38;
						break;
					case Enum_PolygonStepMode.VertexOrEdgeHitRadius:
						// In the toggle step the prompt follows the current choice rather than the
						// mode alone.
						if (this.inputselectindex == 0)
						{
							str0 = Mp.MC_CAD_Msg39;
						}
						else
						{
							str0 = Mp.MC_CAD_Msg41;
						}
						break;
					case Enum_PolygonStepMode.Radius:
						str0 = Mp.MC_CAD_Msg11;
						break;
					case Enum_PolygonStepMode.EdgeStart:
						str0 = Mp.MC_CAD_Msg43;
						break;
					case Enum_PolygonStepMode.EdgeEnd:
						str0 = Mp.MC_CAD_Msg44;
						break;
				}

				// Adds a bracketed note naming the current input form; Radius always has
				// LengthAndAngle, so only EdgeEnd can show either note.
				switch (this.Mode)
				{
					case Enum_PolygonStepMode.Radius:
					case Enum_PolygonStepMode.EdgeEnd:
						switch (this.InputType)
						{
							case Enum_EditingStepInputType.LengthAndAngle:
								str1 = string.Format(" ({0})", Mp.MC_CAD_Msg10);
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
				switch (this.Mode)
				{
					case Enum_PolygonStepMode.VertexOrEdgeHitRadius:
						// Each list holds the single alternative to the current choice; picking it
						// runs InputSelect, which flips inputselectindex and so changes the next
						// list and prompt.
						if (this.inputselectindex == 0)
						{
							return new string[] { Mp.MC_CAD_Msg42 };
						}
						return new string[] { Mp.MC_CAD_Msg40 };
					case Enum_PolygonStepMode.EdgeEnd:
						// Offers the menu text of the other input form, so EdgeEnd can switch
						// between length-and-angle and point entry.
						if(this.InputType == Enum_EditingStepInputType.LengthAndAngle)
						{
							return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.Point) };
						}
						else
						{ 
							return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.LengthAndAngle) };
						}
					default:
						break;
				}

				return new string[0];
			}
		}

		public override IList<Type> InputTypeList
		{
			get
			{
				// Input types follow InputType; None and any other value give an empty list, so
				// the toggle step takes no typed values.
				switch (this.InputType)
				{
					case Enum_EditingStepInputType.Point:
						return new Type[] { typeof(PointF) };
					case Enum_EditingStepInputType.Number:
						return new Type[] { typeof(int) };
					case Enum_EditingStepInputType.Length:
						return new Type[] { typeof(float) };
					case Enum_EditingStepInputType.LengthAndAngle:
						return new Type[] { typeof(float), typeof(float) };
				}

				return new Type[0];
			}
		}

		public override IList<string> InputNameList
		{
			get
			{
				switch (this.InputType)
				{
					case Enum_EditingStepInputType.Point:
						return new string[] { string.Empty };
					case Enum_EditingStepInputType.Number:
						return new string[] { string.Empty };
					case Enum_EditingStepInputType.Length:
						return new string[] { string.Empty };
					case Enum_EditingStepInputType.LengthAndAngle:
						// The two floats are a length followed by an angle in degrees, matching
						// InputBack's order.
						return new string[] { Mp.MC_Length, "°" };
				}

				return new string[0];
			}
		}

		public override IList<ICADObject> Auxiliaries
		{
			get
			{
				if (this.Mode == Enum_PolygonStepMode.Radius)
				{
					return new ICADObject[] { this.radiusaux };
				}

				return new ICADObject[0];
			}
		}

		public override IList<PenF> AuxiliaryPens
		{
			get
			{
				if (this.Mode == Enum_PolygonStepMode.Radius)
				{
					return new PenF[] { CADEditor.AuxPen0 };
				}

				return new PenF[0];
			}
		}

		public override PointF GetBasePoint()
		{
			ICADRegularPolygon rp = this.target as ICADRegularPolygon;
			if (rp == null)
			{
				return default(PointF);
			}

			// EdgeEnd is measured from the edge's first point; every other mode uses the polygon
			// center, and a target that is not a regular polygon gives the default point.
			if (this.Mode == Enum_PolygonStepMode.EdgeEnd)
			{ 
				return new PointF(rp.EdgeStart.X, rp.EdgeStart.Y);
			}
			return new PointF(rp.Center.X, rp.Center.Y);
		}

		public void UpdateAuxiliary()
		{
			ICADRegularPolygon rp = this.target as ICADRegularPolygon;
			if (rp == null)
			{
				return;
			}

			if (this.radiusaux == null)
			{
				return;
			}

			if (this.Mode == Enum_PolygonStepMode.Radius)
			{
				this.radiusaux.StartPoint = rp.Center;
				// Radius is a vector from the center, so adding it gives the radius endpoint;
				// center (2,3) and radius (4,0) draw the line to (6,3).
				this.radiusaux.EndPoint = rp.Center + rp.Radius;
			}
		}

		public override void InputModify(object[] ps)
		{
			ICADRegularPolygon rp = this.target as ICADRegularPolygon;
			if (rp == null)
			{
				return;
			}
			
			float a = 0f;
			float r = 0f;
			PointF p = default(PointF);
			// The base class turns the raw values into a point p; every mode below except
			// EdgeNumber reads its value from p.
			this.InputAnalyze(ps, out p, out r, out a);
			
			switch (this.Mode)
			{
				case Enum_PolygonStepMode.EdgeNumber:
					// The edge count is read straight from ps and is ignored unless the first
					// value is a boxed int.
					if (ps.Length >= 1 && ps[0] is int)
					{
						rp.EdgeNumber = (int)ps[0];
					}
					break;
				case Enum_PolygonStepMode.Center:
					rp.Center = new PointF(p.X, p.Y);
					break;
				case Enum_PolygonStepMode.Radius:
					// Stores the vector from the center to p; center (1,1) and p (4,5) give (3,4),
					// whose length is 5.
					rp.Radius = new VectorF(p.X - rp.Center.X, p.Y - rp.Center.Y);
					break;
				case Enum_PolygonStepMode.EdgeStart:
					rp.EdgeStart = new PointF(p.X, p.Y);
					break;
				case Enum_PolygonStepMode.EdgeEnd:
					rp.EdgeEnd = new PointF(p.X, p.Y);
					break;
			}
			// Keeps the radius line in step with the edited polygon; outside Radius mode the call
			// changes nothing.
			this.UpdateAuxiliary();
		}

		public override object[] InputBack()
		{
			ICADRegularPolygon rp = this.target as ICADRegularPolygon;
			if (rp == null)
			{
				return new object[0];
			}
			
			switch (this.Mode)
			{
				case Enum_PolygonStepMode.EdgeNumber:
					return new object[] { rp.EdgeNumber };
				case Enum_PolygonStepMode.Center:
					return new object[] { new PointF(rp.Center.X, rp.Center.Y) };
				case Enum_PolygonStepMode.EdgeStart:
					return new object[] { new PointF(rp.EdgeStart.X, rp.EdgeStart.Y) };
				case Enum_PolygonStepMode.Radius:
				{
					// Turns the radius vector back into a length and an angle in degrees for the
					// input boxes; (0,2) gives length 2 and Atan2 of 90°.
					float l = rp.Radius.Length;
					float a = (float)(Math.Atan2(rp.Radius.Y, rp.Radius.X) * 180 / Math.PI);
					return new object[] { l, a };
				}
				case Enum_PolygonStepMode.EdgeEnd:
				{
					// Follows InputType: the edge from its start as a length and angle, or the
					// absolute end point.
					if (this.InputType == Enum_EditingStepInputType.LengthAndAngle)
					{
						Draverio.Common.Maths.Geometries.VectorF v = rp.EdgeEnd - rp.EdgeStart;
						float l = v.Length;
						float a = (float)(Math.Atan2(v.Y, v.X) * 180 / Math.PI);
						return new object[] { l, a };
					}
					else
					{
						PointF p = new PointF(rp.EdgeEnd.X, rp.EdgeEnd.Y);
						return new object[] { p };
					}
				}
			}

			return new object[0];
		}

		public override void InputSelect(int index)
		{
			// The index argument is not read; with a single entry in InputSelectList, any pick
			// just flips 0 and 1.
			switch (this.inputselectindex)
			{
				case 0:
					this.inputselectindex = 1;
					break;
				case 1:
					this.inputselectindex = 0;
					break;
			}

			if (this.Mode == Enum_PolygonStepMode.VertexOrEdgeHitRadius)
			{
				ICADRegularPolygon rp = this.target as ICADRegularPolygon;
				if (rp != null)
				{ 
					// Only the toggle step writes the choice to the polygon: 1 sets EdgeHitRadius
					// and 0 clears it.
					rp.EdgeHitRadius = this.inputselectindex == 1;
				}
			}
		}

		public override CADEditingStep Next()
		{
			ICADObject obj = this.target;

			if (this.Command?.E == Enum_MUICommand.CAD_CreatePolygonFromEdge)
			{
				// The final mode commits the target to the CAD stack and returns null to end the
				// series; earlier modes move on to the next step with the same target.
				if (this.Mode == Enum_PolygonStepMode.EdgeEnd)
				{
					this.cad.StackAddObject(this.target);
					return null;
				}
			}
			else
			{
				if (this.Mode == Enum_PolygonStepMode.Radius)
				{
					this.cad.StackAddObject(this.target);
					return null;
				}
			}

			return new PolygonCreateStep(this.command, this.cad, obj, this.step + 1);
		}

		public override CADEditingStep Previous()
		{
			// Step 0 has no earlier step, so null is returned.
			if (this.step <= 0)
			{
				return null;
			}

			ICADObject t = this.target;
			return new PolygonCreateStep(this.command, this.cad, t, this.step - 1);
		}

		public override void Cancel()
		{

		}
	}
}
