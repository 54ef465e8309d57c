using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.Planes
{
	/// <summary>溢流時挙動</summary>
	public enum Enum_IPlaneOverflow
	{
		/// <summary>無し</summary>
		None,
		/// <summary>停止</summary>
		Stop,
	}
}
