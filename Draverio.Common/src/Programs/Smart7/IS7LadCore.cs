/*
 * Declares the ladder core behind a ladder view. It offers normalize and update calls and commands
 * to add or insert units, with or without argument lists. Further commands take a line direction,
 * remove a column from a net, set a value's text and paste. One CmdArg overload takes start and
 * end IProgramSyncAction objects, the same type as a sync task's StartAction and EndAction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
namespace Draverio.Common.Programs.Smart7
{
	public interface IS7LadCore : INotifyPropertyChanged
	{
		ILad Lad { get; }
		void NormalizeBeforeConversion();
		void Normalize();
		void Update();
		void Update(ILadCmd cmd);
		void CmdAddU(ILadUnitType unittype);
		void CmdAddU(ILadUnitType unittype, IList<string> args);
		void CmdAddUP(ILadUnitType unittype, IList<string> args);
		void CmdInsertU(ILadUnitType unittype);
		void CmdInsertU(ILadUnitType unittype, IList<string> args);
		void CmdInsertUP(ILadUnitType unittype, IList<string> args);
		void CmdLine(Enum_ILadDirect dir);
		void CmdRemoveColumn(ILadNet net, int x);
		void CmdArg(ILadVal val, string text);
		void CmdArg(ILadVal val, string text, IProgramSyncAction startaction, IProgramSyncAction endaction);
		void CmdPaste();
	}
	public interface IS7LadView
	{
		IS7LadCore Core { get; }
	}
}
