/*
 * Wraps each alert language enum value in an object whose ToString gives its display text, and
 * keeps one shared list of the wrapped languages for selection.
 */
using Draverio.Common.UDVs.Alerts;
using System.Collections.Generic;

namespace Draverio.UDVs.Alerts
{
	public class UDVAlertLanguage : IUDVAlertLanguage
	{
		/// <summary>
		/// Order matters here: UDVCmpAlert takes List[0], the Chinese entry, as its default
		/// language.
		/// </summary>
		public readonly static List<IUDVAlertLanguage> List = new List<IUDVAlertLanguage>()
		{
			new UDVAlertLanguage(Enum_UDVAlertLanguage.Chinese),
			new UDVAlertLanguage(Enum_UDVAlertLanguage.English),
		};

		private Enum_UDVAlertLanguage e;

		public UDVAlertLanguage(Enum_UDVAlertLanguage _e) { e = _e; }
		public Enum_UDVAlertLanguage E { get { return e; } }
		public override string ToString()
		{
			switch (e)
			{
				case Enum_UDVAlertLanguage.Chinese: return "中文";
				case Enum_UDVAlertLanguage.English: return "English";
				default: return base.ToString();
			}
		}
	}
}
