using System;

namespace Draverio.View.GCode.Routes
{
	/// <summary>
	/// The axis an axis line or letter stands for.
	/// </summary>
	public enum Enum_RouteXYZ
	{
		X, Y, Z
	}

	/// <summary>
	/// The work the player's task thread does for a 2D knife or material. The values are bits: the
	/// player keeps, per target, the kinds that are queued and not yet taken.
	/// </summary>
	[Flags]
	public enum Enum_RouteTask
	{
		RebuildModel = 1,
		Cut = 2,
	}

	/// <summary>
	/// What the player does when the play time reaches its end.
	/// </summary>
	public enum FillBehavior
	{
		/// <summary>Stops at the end.</summary>
		EndStop,
		/// <summary>Starts again from the beginning.</summary>
		Cycle,
	}

	/// <summary>
	/// The figure a controller button draws.
	/// </summary>
	public enum Enum_ButtonIcon
	{
		Play, Pause, Slower, Quicker
	}
}
