/*
 * A re-entrant lock: a SpinLock guards the owning thread and its nesting depth, callers blocked in
 * Enter poll TryEnter, and an AutoResetEvent wakes a waiter early when the owner fully releases.
 * TryEnter takes or re-enters the lock without waiting, Enter repeats it with 10 ms waits, and
 * each successful entry must be matched by one Leave on the owning thread. Invoke runs a delegate
 * between Enter and Leave. After Dispose, TryEnter returns true without recording an owner.
 */
using System;
using System.Threading;

namespace Draverio.Common.Threads
{
    public class Futex : IDisposable
    {
        private bool isdisposed;
        private AutoResetEvent ev;
        private SpinLock spinlock;
        private Thread occupiedthread;
        /// <summary>
        /// Nesting depth of the owner: two TryEnter calls on the same thread give 2, and the lock
        /// frees only after two Leave calls.
        /// </summary>
        private int occupiedlevel;
        /// <summary>
        /// Number of threads inside Enter's wait loop, changed with Interlocked; Leave signals the
        /// event only when it is above zero.
        /// </summary>
        private int waitingcount;

        public Futex()
        {
            ev = new AutoResetEvent(false);
            spinlock = new SpinLock();
            occupiedthread = null;
            occupiedlevel = 0;
            waitingcount = 0;
        }
        public void Dispose()
        {
            bool lockedspin = false;
            spinlock.Enter(ref lockedspin);
            isdisposed = true;
            if (lockedspin) spinlock.Exit();
            ev?.Dispose();
            ev = null;
            occupiedthread = null;
            occupiedlevel = 0;
        }

        public bool TryEnter()
        {
            bool lockedspin = false;
            bool occupied = false;
            spinlock.Enter(ref lockedspin);
            if (!isdisposed)
            {
                if (occupiedthread == null)
                {
                    occupiedthread = Thread.CurrentThread;
                    occupiedlevel = 1;
                }
                else if (occupiedthread == Thread.CurrentThread)
                {
                    occupiedlevel++;
                }
                else
                {
                    occupied = true;
                }
            }
            if (lockedspin) spinlock.Exit();
            return !occupied;
        }
        public void Enter()
        {
            bool entered = !TryEnter();
            while (entered)
            {
                Interlocked.Increment(ref waitingcount);
                // The timeout means the loop retries after at most 10 ms even if no Leave signals
                // the event.
                ev?.WaitOne(10);
                entered = !TryEnter();
                Interlocked.Decrement(ref waitingcount);
            }
        }
        public void Leave()
        {
            bool lockedspin = false;
            bool notify = false;
            spinlock.Enter(ref lockedspin);
            if (!isdisposed)
            {
                // The level is clamped back to zero on full release, so the next owner starts from
                // a clean count.
                if (--occupiedlevel <= 0)
                {
                    occupiedthread = null;
                    occupiedlevel = 0;
                    if (waitingcount > 0)
                    {
                        notify = true;
                    }
                }
            }
            if (lockedspin) spinlock.Exit();
            // The event is set after the spin lock is exited, so the woken thread's TryEnter does
            // not spin against this call.
            if (notify)
            {
                ev?.Set();
            }
        }


        public void Invoke(Action action)
        {
            Enter();
            try
            {
                action?.Invoke();
            }
            catch (Exception ex) { throw ex; }
            finally { Leave(); }
        }
        public T Invoke<T>(Func<T> func)
        {
            Enter();
            try
            {
                return func.Invoke();
            }
            catch (Exception ex) { throw ex; }
            finally { Leave(); }
        }
    }


}
