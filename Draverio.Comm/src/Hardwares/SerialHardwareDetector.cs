/*
 * Extracts the COM port name from a Windows WM_DEVICECHANGE message when a port arrives or is
 * removed. PlugingComName checks the message and event codes and reads the broadcast header at
 * lParam. It then collects the UTF-16 name that follows the header and returns the first 'COM'
 * plus digits it finds. Anything else, or any exception, gives an empty string. Dispose does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Draverio.Comm.Hardwares
{
	/// <summary>
	/// 串口设备插拔检测
	/// </summary>
	public class SerialHardwareDetector : IDisposable
	{
		/// <summary>
		/// Windows消息 - 设备更改
		/// </summary>
		public const int DBT_DEVNODES_CHANGED = 0x0007;
		/// <summary>
		/// Windows消息DBT_DEVICEARRIVAL - 插入
		/// </summary>
		public const int DBT_DEVICEARRIVAL = 0x8000;
		/// <summary>
		/// Windows消息DBT_DEVICEREMOVECOMPLETE - 移除
		/// </summary>
		public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		/// <summary>
		/// Windows消息 - 设备类型：端口
		/// </summary>
		public const int DBT_DEVTYP_PORT = 0x00000003;

		/// <summary>
		/// Matches COM followed by one or more digits; Match.Value keeps the prefix, for example
		/// 'COM7'.
		/// </summary>
		public static Regex Regex_COMX = new Regex(@"COM(\d+)",RegexOptions.Compiled);

		/// <summary>
		/// 析构对象
		/// </summary>
		public void Dispose(){}

		/// <summary>
		/// 设备插拔通知
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public string PlugingComName(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,out bool pluging_out)
		{
			pluging_out = false;
			try
			{
				if (msg != 0x0219/*WM_DEVICECHANGE*/) return string.Empty;
				if (wParam.ToInt32() != DBT_DEVICEREMOVECOMPLETE && wParam.ToInt32()!=DBT_DEVICEARRIVAL) return string.Empty;
				// Set before the lParam checks, so a removal is reported through pluging_out even
				// when the name cannot be read and an empty string is returned.
				pluging_out = wParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE;
				if (lParam == IntPtr.Zero) return string.Empty;
				DEV_BROADCAST_HDR dbhr = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_HDR));
				// A size no larger than the header means no name follows it.
				if (dbhr.dbch_size <= Marshal.SizeOf(typeof(DEV_BROADCAST_HDR))) return string.Empty;
				if (dbhr.dbch_devicetype != DBT_DEVTYP_PORT) return string.Empty;

				// 获取设备名称偏移指针，可取出设备名称值
				// - 跳过COM端口的COMx名字，都是Unicode编码UTF-16
				List<byte> list = new List<byte>();
				// Reads 16 bits at a time from just past the header up to dbch_size and stops at a
				// zero character. Each unit is stored low byte first, matching the little-endian
				// layout that Encoding.Unicode expects.
				for (int offset = Marshal.SizeOf(typeof(DEV_BROADCAST_HDR)); offset + 1 < dbhr.dbch_size; offset += 2)
				{
					var uint16value = Marshal.ReadInt16(lParam + offset);
					if (uint16value == 0) break;//遇零结束
					list.Add((byte)uint16value);
					list.Add((byte)(uint16value >> 8));
				}
				string dlyacom = Encoding.Unicode.GetString(list.ToArray());
				var match = Regex_COMX.Match(dlyacom);
				if (match == null || match.Success == false) return string.Empty;
				return match.Value;
			}
			catch (Exception) { return string.Empty; }
		}

		#region Native

		/// <summary>
		/// 设备广播头
		/// </summary>
		public struct DEV_BROADCAST_HDR
		{
			/// <summary>
			/// 整个结构的大小
			/// </summary>
			public int dbch_size;
			/// <summary>
			/// 设备类型
			/// </summary>
			public int dbch_devicetype;
			/// <summary>
			/// reserved, do not use
			/// </summary>
			public int dbch_reserved;
		}
		#endregion
	}
}
