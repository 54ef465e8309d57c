using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.Planes
{
	/// <summary>物理単位時の単位</summary>
	public enum Enum_IPlaneUnit
	{
		/// <summary>ミリメートル</summary>
		MM,
		/// <summary>パルス</summary>
		Pls,
	}
}
