/*
 * Describes one interrupt source from Enum_DVITInterruption by parsing the member's name into an
 * ID, a register base letter and a bit number. It reports display names, address limits for that
 * base, and whether a given device supports the source. All parsing happens once in the
 * constructor; the properties only read the stored results.
 */
using Draverio.Common.Programs.Devices;
using Draverio.Common.Properties;
using System;
using System.Text;

namespace Draverio.Core.Programs.Ladders.LadExs.DVITs
{
	public class DVITInterruption
	{
		Enum_DVITInterruption e;
		Enum_DVITInterruptionRegisterBase bas;
		int id;
		int bid;

		/// <summary>
		/// Trace for K1_X0FallingEdge: digits from index 1 give ID 1 and stop at '_' (index 2); the
		/// next character, 'X', sets the base; digits from the index after that give BID 0. When a
		/// number cannot be parsed, ID falls back to the enum's numeric value and BID to -1.
		/// </summary>
		public DVITInterruption( Enum_DVITInterruption _e )
		{
			this.e = _e;
			this.bas = Enum_DVITInterruptionRegisterBase.X;
			this.id = (int)this.e;
			this.bid = -1;

			var s = this.e.ToString();
			int start = 1;
			int end = 1;
			for ( ; end < s.Length && Char.IsDigit( s[end] ); end++ ) ;
			if ( !int.TryParse( s.SafeSub( start, end - start ), out this.id ) )
			{
				this.id = (int)this.e;
			}

			start = ++end;
			// A name too short to hold a base letter, or with any other letter there, keeps the
			// default base X.
			switch ( start < s.Length ? s[start] : '\0' )
			{
			case 'X':
				this.bas = Enum_DVITInterruptionRegisterBase.X;
				break;
			case 'Y':
				this.bas = Enum_DVITInterruptionRegisterBase.Y;
				break;
			case 'M':
				this.bas = Enum_DVITInterruptionRegisterBase.M;
				break;
			}
			start = ++end;
			for ( ; end < s.Length && Char.IsDigit( s[end] ); end++ ) ;
			if ( !int.TryParse( s.SafeSub( start, end - start ), out this.bid ) )
			{
				this.bid = -1;
			}
		}

		public override string ToString()
		{
			return Resources.ResourceManager.GetString( "DVIT_" + e.ToString() );
		}


		public Enum_DVITInterruption E { get { return e; } }
		public Enum_DVITInterruptionRegisterBase Bas { get { return bas; } }
		public string BaseName { get { return bas.ToString(); } }
		public string IdentifyName
		{
			get
			{
				try
				{
					// The result keeps the '_' itself: K1_X0FallingEdge gives "_X0FallingEdge". A
					// name without '_' makes Substring throw, which yields the "#Invalid" text.
					return e.ToString().Substring( e.ToString().IndexOf( '_' ) );
				}
				catch ( Exception )
				{
					return string.Format( "#Invalid({0})", e );
				}
			}
		}
		public int ID { get { return id; } }
		public int BID { get { return bid; } }
		public int BID_Base
		{
			get
			{
				switch ( bas )
				{
				case Enum_DVITInterruptionRegisterBase.X:
				case Enum_DVITInterruptionRegisterBase.Y:
					return 8;
				case Enum_DVITInterruptionRegisterBase.M:
					return 10;
				default:
					return 10;
				}
			}
		}
		public int BID_Max
		{
			get
			{
				switch ( bas )
				{
				case Enum_DVITInterruptionRegisterBase.X:
					return 63;
				case Enum_DVITInterruptionRegisterBase.Y:
					return 63;
				case Enum_DVITInterruptionRegisterBase.M:
					return 7999;
				default:
					return 0;
				}
			}
		}
		/// <summary>
		/// -1 means no bit number was parsed, which is read as any bit.
		/// </summary>
		public bool BID_Any { get { return bid < 0; } }

		/// <summary>
		/// The range checks compare enum values, so they depend on the members between each range's
		/// ends staying in declaration order. When Cpu.Tranditional is set and
		/// OnlineDownloadInTranditional is not, the falling-edge range is rejected. All other
		/// devices reject the Off range, and IsHPM devices also reject the listed Edge sources.
		/// </summary>
		public bool IsSupport( IDevice dev )
		{
			if ( dev.Cpu.Tranditional && !dev.Cpu.OnlineDownloadInTranditional )
			{
				if ( this.E >= Enum_DVITInterruption.K1_X0FallingEdge && this.E <= Enum_DVITInterruption.K24_X7FallingEdge )
				{
					return false;
				}
			}
			else
			{
				if ( this.E >= Enum_DVITInterruption.K1_X0Off && this.E <= Enum_DVITInterruption.K1_X7Off )
				{
					return false;
				}
				if ( dev.IsHPM )
				{
					switch ( this.E )
					{
					case Enum_DVITInterruption.K2_X0Edge:
					case Enum_DVITInterruption.K5_X1Edge:
					case Enum_DVITInterruption.K10_X2Edge:
					case Enum_DVITInterruption.K13_X3Edge:
					case Enum_DVITInterruption.K16_X4Edge:
					case Enum_DVITInterruption.K19_X5Edge:
					case Enum_DVITInterruption.K22_X6Edge:
						return false;
					}
				}
			}
			return true;
		}
	}
}
