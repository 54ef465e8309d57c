/*
 * Defines combinable font style flags: Bold | Underline is 5, and Normal, 0, means no flag is set.
 */
using Draverio.Common.Extensions;
using System;

namespace Draverio.Common.UDVs.Objects
{
	[Flags]
	public enum UDVFontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
	}

}
