/*
 * Declares two more ValSystem fields used by the error reporting and monitoring code.
 */
using System;
using Draverio.Common;
using Draverio.Common.IO;
using Draverio.Common.Files;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Draverio.Common.Threads;
using Draverio.Common.Collection;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Devices;
using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.Values
{
	public unsafe partial class ValSystem : IValSystem, IDisposable
	{
		/// <summary>
		/// Gets the device in _SetDevice and is exposed through ErrorTalker.
		/// </summary>
		private ValErrorTalker errtalker = new ValErrorTalker();
		/// <summary>
		/// Tick of the last finished MonitorBackView pass; -1 makes the first pass mark every
		/// element changed.
		/// </summary>
		int lastmonitick = -1;
	}
}
