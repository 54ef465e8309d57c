using System;
using System.Threading;

namespace Draverio.Common.Threads
{
	/// <summary>
	/// A named worker thread that calls Handle over and over, waiting TimeSpan milliseconds
	/// between calls. Start creates the thread (or resumes a paused one), Pause stops the calls
	/// without ending the thread, Abort ends it after the current call, and Awake cuts a wait
	/// short. Before runs on the thread when it begins and After when it ends.
	/// </summary>
	public abstract class MThread : IMThread
	{
		private readonly string name;
		private readonly bool isbackground;
		private readonly bool issta;
		private readonly ThreadPriority priority;
		private Thread thread;
		private volatile bool thalive;
		private volatile bool thactive;
		private readonly AutoResetEvent wakeup = new AutoResetEvent(false);

		protected MThread(string _name, bool _isbackground, bool _issta = false, ThreadPriority _priority = ThreadPriority.Normal)
		{
			this.name = _name;
			this.isbackground = _isbackground;
			this.issta = _issta;
			this.priority = _priority;
		}

		public string Name => this.name;

		/// <summary>
		/// Milliseconds to wait after each Handle call; 0 calls Handle again at once.
		/// </summary>
		public int TimeSpan { get; set; } = 10;

		/// <summary>
		/// True from Start until Abort; the thread leaves its loop once this turns false.
		/// </summary>
		protected bool ThAlive => this.thalive;

		/// <summary>
		/// False while paused.
		/// </summary>
		protected bool ThActive => this.thactive;

		public bool IsAlive => this.thread != null && this.thread.IsAlive && this.thalive;

		public bool IsActive => IsAlive && this.thactive;

		public event EventHandler Befored;
		public event EventHandler Started;
		public event EventHandler Paused;
		public event EventHandler Aborted;

		protected abstract void Handle();

		protected virtual void Before()
		{
		}

		protected virtual void After()
		{
		}

		public virtual void Start()
		{
			this.thactive = true;
			if (!IsAlive)
			{
				this.thalive = true;
				this.thread = new Thread(Run) { Name = this.name, IsBackground = this.isbackground, Priority = this.priority };
				if (this.issta)
					this.thread.SetApartmentState(ApartmentState.STA);
				this.thread.Start();
			}
			else
			{
				this.wakeup.Set();
			}
			Started?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Pause()
		{
			this.thactive = false;
			Paused?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises Paused while the worker runs on: it has nothing to do for now.
		/// </summary>
		protected void IvPaused()
		{
			Paused?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Abort()
		{
			this.thalive = false;
			this.wakeup.Set();
		}

		public virtual void Awake()
		{
			this.wakeup.Set();
		}

		protected bool IsCurrentThread()
		{
			return Thread.CurrentThread == this.thread;
		}

		private void Run()
		{
			Before();
			Befored?.Invoke(this, EventArgs.Empty);
			while (this.thalive)
			{
				if (!this.thactive)
				{
					this.wakeup.WaitOne();
					continue;
				}
				Handle();
				if (this.thalive && TimeSpan > 0)
					this.wakeup.WaitOne(TimeSpan);
			}
			After();
			Aborted?.Invoke(this, EventArgs.Empty);
		}
	}
}
