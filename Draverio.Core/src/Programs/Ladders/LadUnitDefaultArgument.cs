/*
 * Provides default argument text for ladder units in two ways. LadUnitDefaultArgument always
 * returns its stored text and ignores the argument list. LadUnitCopyArgument copies one entry of
 * the caller's list, chosen by its SID index.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders
{
	public class LadUnitDefaultArgument : ILadUnitDefaultArgument
	{
		private int id;
		private string text;
		public LadUnitDefaultArgument(int _id, string _text)
		{
			this.id = _id;
			this.text = _text;
		}
		public int ID => id;
		public string Text => text;


		public virtual string GetText(IList<string> args)
		{
			return Text;
		}
	}
	public class LadUnitCopyArgument : ILadUnitDefaultArgument
	{
		private int sid;
		private int id;
		public LadUnitCopyArgument(int _sid, int _id)
		{
			this.sid = _sid;
			this.id = _id;
		}
		public int SID => sid;
		public int ID => id;


		public virtual string GetText(IList<string> args)
		{
			// With three args, a sid of 2 yields args[2], while a sid of 3 or -1 yields the "???"
			// placeholder.
			if (sid < 0 || sid >= args.Count())
				return "???";
			return args[sid];
		}
	}
}
