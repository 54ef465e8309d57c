/*
 * Turns raw words of a monitored string into Text, where each uint carries up to two bytes, low
 * byte first, and sets Count to the number of words the string needs. Count and LastData are set
 * from outside, and DecodeString then reads LastData.
 */
using static Draverio.Common.App;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Text;

namespace Draverio.Core.Programs.Values
{
	/// <summary>
	/// 监控表格元素-字符串项
	/// </summary>
	public class ValMoniString : IValMoniString, IMonitorViewportElementRange
	{
		private ValMoniItem source;
		private int tick;
		private int count;

		private uint[] lastdata;
		private string text;

		public ValMoniString( ValMoniItem _source )
		{
			source = _source;
			count = 1;
			text = String.Empty;
		}
		public void Dispose()
		{
			source = null;
		}

		public ValMoniItem Source
		{
			get
			{
				return source;
			}
		}
		IValMoniItem IValMoniString.Source
		{
			get
			{
				return source;
			}
		}
		public int Tick
		{
			get
			{
				return tick;
			}
			set
			{
				tick = value;
			}
		}
		public IValStore Store
		{
			get
			{
				return source?.Store;
			}
		}
		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}
		public int Capacity
		{
			get
			{
				// Words needed for StringCapacity bytes at two per word: 10 gives 9/2+1 = 5, and
				// 11 gives 6.
				return ( MC.GS.StringCapacity - 1 ) / 2 + 1;
			}
		}
		public uint[] LastData
		{
			get
			{
				return lastdata;
			}
			set
			{
				lastdata = value;
			}
		}
		public string Text
		{
			get
			{
				return text;
			}
		}

		/// <summary>
		/// 从数据解码一个字符串
		/// </summary>
		public void DecodeString()
		{
			if( lastdata == null )
			{
				return;
			}

			List<byte> barr = new List<byte>();
			bool fenmin = false;
			for( int i = 0; i < lastdata.Length; i++ )
			{
				uint ans = lastdata[ i ];
				// A zero byte ends the string, and Count includes the word that holds it, so
				// {0x4241, 0x0043} stops in the second word's high byte with Count 2.
				if( ( ans & 0x00ff ) == 0 )
				{
					fenmin = true;
					Count = i + 1;
					break;
				}
				else
				{
					barr.Add( (byte)ans );
				}

				if( ( ans & 0xff00 ) == 0 )
				{
					fenmin = true;
					Count = i + 1;
					break;
				}
				else
				{
					barr.Add( (byte)( ans >> 8 ) );
				}
			}

			byte[] barr2 = barr.ToArray();
			text = Encoding.Default.GetString( barr2 );
			// No terminator was found, so the next read asks for four more words, capped at
			// Capacity.
			if( !fenmin )
			{
				Count = Math.Min( Count + 4, Capacity );
			}
		}
	}
}
