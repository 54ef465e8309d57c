/*
 * Extends the virtual ladder value with the execution task and block it came from. The base RID is
 * read from the task, so a null task throws during construction.
 */
namespace Draverio.Core.DirectlyAsse.STs
{
	public class DAStExprVal : DAStVirtualLadVal
	{
		private Ladders.DALadExeTask exetask;
		private DAStBlock stblock;
		public DAStExprVal( DAStVirtualLadUnit _parent, int _vid, Ladders.DALadExeTask _exetask, DAStBlock _stblock, Common.Programs.Ladders.ILadValType _valtype )
			: base( _parent, _vid, _exetask.RID, _valtype )
		{
			exetask = _exetask;
			stblock = _stblock;
		}
		public Ladders.DALadExeTask ExeTask
		{
			get { return exetask; }
		}
		public DAStBlock StBlock
		{
			get { return stblock; }
		}
	}
}
