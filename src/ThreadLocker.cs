#region Using Directives
using System;
#endregion

namespace AnimUI.Threading
{
	/// <summary>
	/// A re-entrant lock: the thread that holds it may take it again.
	/// </summary>
	class ThreadLocker
	{
		/// <summary>
		/// Takes the lock when made and gives it back on Dispose.
		/// </summary>
		public class AutoLock : IDisposable
		{
			private ThreadLocker m_Locker;

			public AutoLock(ThreadLocker Locker)
			{
				m_Locker = Locker;
				System.Threading.Monitor.Enter(m_Locker);
			}

			public void Dispose()
			{
				if (m_Locker == null)
					return;
				System.Threading.Monitor.Exit(m_Locker);
				m_Locker = null;
			}
		}
	} // Class
}
