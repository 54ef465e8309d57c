using System;


namespace Draverio.Common.Threads
{
	/// <summary>
	/// A worker that can be started, paused and aborted. IsAlive means it exists, and IsActive
	/// means it is currently executing.
	/// </summary>
	public interface IMThread
	{
		/// <summary>
		/// 処理を開始します。
		/// </summary>
		void Start();


		/// <summary>
		/// 処理を一時停止します。
		/// </summary>
		void Pause();


		/// <summary>
		/// 処理を中止します。
		/// </summary>
		void Abort();


		/// <summary>
		/// スレッドが動いているかどうかを表す値。
		/// </summary>
		Boolean IsAlive
		{
			get;
		}


		/// <summary>
		/// スレッドが実行動作を行っているかどうかを表す値。
		/// </summary>
		Boolean IsActive
		{
			get;
		}


		event EventHandler Befored;

		event EventHandler Started;

		event EventHandler Paused;

		event EventHandler Aborted;
	}
}
