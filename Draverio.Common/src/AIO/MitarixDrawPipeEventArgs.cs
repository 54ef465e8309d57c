/*
 * Carries a pipe event kind to handlers together with its string arguments; Args is an empty
 * array, not null, when only the kind is given.
 */
using System;

namespace Draverio.Common.AIO
{
	public class MitarixDrawPipeEventArgs : EventArgs
	{
		private MitarixDrawPipeEvent e;
		private string[] args = new string[0];

		public MitarixDrawPipeEventArgs(MitarixDrawPipeEvent _e)
		{
			e = _e;
		}
		public MitarixDrawPipeEventArgs(MitarixDrawPipeEvent _e, string[] _args)
		{
			e = _e;
			args = _args;
		}
		public MitarixDrawPipeEvent E { get { return e; } }
		public string[] Args { get { return args; } }
	}
}
