/*
 * Wraps an Enum_DVITEnableSignal value. It gives the value's display text from the resource entry
 * named "DVITEnableSignal_" plus the enum name, and the address rules an editor applies for that
 * signal kind.
 */
using Draverio.Common.Properties;
using System.Text;

namespace Draverio.Core.Programs.Ladders.LadExs.DVITs
{
	public class DVITEnableSignal
	{
		Enum_DVITEnableSignal e;

		public DVITEnableSignal( Enum_DVITEnableSignal _e )
		{
			this.e = _e;
		}

		public override string ToString()
		{
			return Resources.ResourceManager.GetString( "DVITEnableSignal_" + e.ToString() );
		}

		public Enum_DVITEnableSignal E { get { return e; } }
		public bool IsAddressEditable
		{
			get
			{
				// Every kind except AlwaysOn takes an address.
				return e != Enum_DVITEnableSignal.AlwaysOn;
			}
		}
		public string SignalBase
		{
			get
			{
				// Returns the first character of the enum name, so X gives "X" and AlwaysOn gives
				// "A".
				return e.ToString().Substring( 0, 1 );
			}
		}
		public int AddressBase
		{
			get
			{
				switch ( e )
				{
				case Enum_DVITEnableSignal.X:
				case Enum_DVITEnableSignal.Y:
					return 8;
				case Enum_DVITEnableSignal.M:
					return 10;
				default:
					return 10;
				}
			}
		}
		public int AddressMaxinum
		{
			get
			{
				switch ( e )
				{
				case Enum_DVITEnableSignal.X:
					return 63;
				case Enum_DVITEnableSignal.Y:
					return 63;
				case Enum_DVITEnableSignal.M:
					return 7999;

				// Kinds other than X, Y and M allow no address above 0.
				default:
					return 0;
				}
			}
		}
	}
}
