// Stand-in for the framework namespace IXRIRIO.PureBaseTools (the maker's library, not available here):
// a background worker thread and the parameterless delegate.
using System;
using System.Threading;
using System.Windows.Threading;
using IXRIRIO.BaseInterfacesAndTypes;

namespace IXRIRIO.PureBaseTools
{
    public delegate void MethodInvoker();

    /// <summary>
    /// Runs workerMain on a background thread until it returns; stopThread asks it to end.
    /// </summary>
    public abstract class CMyWorkerThread
    {
        private readonly IInvokeObject m_owner;
        private readonly ManualResetEventSlim m_stopEvent = new ManualResetEventSlim(false);
        private Thread m_thread;

        /// <summary>
        /// Set by stopThread; workerMain ends its loop when it sees it.
        /// </summary>
        protected volatile bool m_bTerminate;

        /// <param name="a_owner">invokes onto the thread of the control that owns the worker</param>
        protected CMyWorkerThread(IInvokeObject a_owner)
        {
            m_owner = a_owner;
        }

        protected abstract int workerMain();

        public void startThread()
        {
            m_bTerminate = false;
            m_stopEvent.Reset();
            m_thread = new Thread(() => workerMain()) { IsBackground = true };
            m_thread.Start();
        }

        public void stopThread()
        {
            m_bTerminate = true;
            m_stopEvent.Set();
        }

        /// <summary>
        /// Waits for the given time, or less when stopThread is called meanwhile.
        /// </summary>
        protected void sleep(int a_nMilliseconds)
        {
            m_stopEvent.Wait(a_nMilliseconds);
        }

        /// <summary>
        /// Waits until workerMain has returned. With a_bProcessMessages, on the owner's thread, its
        /// dispatcher goes on working meanwhile, so that a worker waiting in an invoke can finish.
        /// </summary>
        public void waitForTerminate(bool a_bProcessMessages)
        {
            while (m_thread != null && !m_thread.Join(20))
            {
                if (a_bProcessMessages && !m_owner.isInvokeRequired)
                    Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
            }
        }
    }
}
