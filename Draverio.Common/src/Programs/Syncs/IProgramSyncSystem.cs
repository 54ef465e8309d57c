namespace Draverio.Common.Programs.Syncs
{
	/// <summary>
	/// A queue of program tasks waiting to run.
	/// </summary>
	public interface IProgramSyncSystem
	{
    ///<summary> 処理待ちのデータ量を取得します。 </summary>
		int Count { get; }
    ///<summary> 処理待ちのデータ群の末尾に新しい物を追加します。 </summary>
		void Add(IProgramSyncTask task);
    /// <summary>
    /// Drops every waiting task.
    /// </summary>
    void Clear();
    ///<summary> 処理待ちの情報を格納するタスクを新しく作って公開します。 </summary>
		IProgramSyncTask CreateTask(Enum_IProgramSyncTask _e);
		/// <summary>
		/// Returns whether the caller is on the thread that processes the queue.
		/// </summary>
		bool IsCurrentThread();
	}
}
