/*
 * Declares theme media for G-code execution: a list of control data series, an expected material
 * shape, a time span, and a call that knife-cuts that shape.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Draverio.Common.UI;
using Draverio.Common.Mains.Monitor;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// Theme media: control data drive a cut of ExpectedShape.
	/// </summary>
	public interface IUDVThemeMedia : IGExecutionMedia
	{
		/// <summary>
		/// The property has no setter, so series are added or removed through the returned list
		/// itself.
		/// </summary>
		IList<IUDVThemeControlData> ControlDatas { get; }
		IGMaterial ExpectedShape { get; set; }
		double GetStartTime();
		double GetEndTime();
		void KnifeCutExpectedShape();
	}

}
