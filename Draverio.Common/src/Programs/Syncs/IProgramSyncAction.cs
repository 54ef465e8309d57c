namespace Draverio.Common.Programs.Syncs
{
	/// <summary>
	/// A callback that runs at the start or the end of a task.
	/// </summary>
	public interface IProgramSyncAction
	{
		///<summary> 処理を開始させます。 </summary>
		void Invoke(IProgramSyncTask task);
	}
}
