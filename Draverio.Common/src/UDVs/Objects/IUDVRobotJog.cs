namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// A robot simulation driven by jogging.
	/// </summary>
	public interface IUDVRobotJog : IUDVRobotSimulated
	{
	}

}
