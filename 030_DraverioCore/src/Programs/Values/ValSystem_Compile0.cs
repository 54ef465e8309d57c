using System;
using Draverio.Common;
using Draverio.Common.IO;
using Draverio.Common.Files;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Draverio.Common.Threads;
using Draverio.Common.STs;
using Draverio.Common.Collection;
using Draverio.Common.Desktop;
using Draverio.Common.Drawing;
using Draverio.Common.Components.Icons;
using Draverio.Common.Graphics.Shapes;
using Draverio.Common.Graphics.Types;
using Draverio.Common.Graphics.Shapes.DrawableShapes;
using Draverio.Common.Graphics.TypeShapes;
using Draverio.Common.Desktop.Controls;
using Draverio.Common.Host;
using Draverio.Common.Components;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Tasks;
using Draverio.Common.Mains.Editer2;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Mains.ProgramView;
using Draverio.Common.Mains.ProgramView.Ladder;
using Draverio.Common.Mains.ProgramView.Ladder.EditCmds;
using Draverio.Common.Mains.ProgramView.ListValue;
using Draverio.Common.Numerals;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.LadExs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Compile;
using Draverio.Common.Quests;
using Draverio.Common.Quests.Execute;
using Draverio.Common.Quests.Executes.Simulator;
using Draverio.Common.Quests.Executes.Simulator.ProgramCache;
using Draverio.Common.Quests.ExecuteFlow;
using Draverio.Common.Quests.ExecuteFlow.Flows;
using Draverio.Common.Controls;
using Draverio.Common.Controls.MNKeyboard;
using Draverio.Core;
using Draverio.Core.Files;
using Draverio.Core.Components;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Compile;
using Draverio.Core.Programs.Compile.ImplC.LadExs;
using Draverio.Core.Programs.Compile.ImplC.Variables;
using sc = Draverio.Core.Programs.Compile.ImplC;
using Draverio.Core.Programs.Compile.ImplC.Statements;
using Draverio.Core.Programs.Compile.ImplC.Statements.ConStmt;
using Draverio.Core.Programs.Compile.ImplC.Statements.DataTypes;
using Draverio.Core.Programs.Compile.ImplC.Expressions;

namespace Draverio.Core.Programs.Values
{
	public unsafe partial class ValSystem : IValSystem, IDisposable
	{
		/// <summary>
		/// Gets the device in _SetDevice, but only when that device is not null. Both ErrorTalker
		/// properties return this same instance.
		/// </summary>
		private ValErrorTalker errtalker = new ValErrorTalker();
		/// <summary>
		/// Tick of the last MonitorBackView pass that finished. An element whose Tick differs from
		/// it is treated as newly shown and is flagged changed whatever its value. It stays -1
		/// until the first pass completes, and a pass that throws leaves it unchanged.
		/// </summary>
		int lastmonitick = -1;
	}
}
