/*
 * Fans out messages, warnings and errors to every registered EventView, each call holding one
 * static lock while it walks the list; Debug discards its text.
 */
#region Using Directives
using System;
using System.Collections.Generic;
#endregion

namespace AnimUI
{
	abstract class Output
	{
		/// <summary>
		/// A view registered twice is kept twice and receives each message twice; Deregister
		/// removes only one occurrence.
		/// </summary>
		private static readonly List<EventView> m_EventViews = new List<EventView>();
		private static readonly Threading.ThreadLocker m_Lock = new Threading.ThreadLocker();

		public static void Debug(String Text)
		{
			return;
		}

		public static void Message(String Text)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				// Views are called while the lock is held, so another thread that registers or
				// deregisters a view waits until delivery finishes.
				foreach (EventView View in m_EventViews)
					View.Message(Text);
			}
			finally { AutoLock.Dispose(); }	
		}
		
		public static void Warning(String Text)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				foreach (EventView View in m_EventViews)
					View.Warning(Text);
			}
			finally { AutoLock.Dispose(); }	
		}
		
		public static void Error(String Text)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				foreach (EventView View in m_EventViews)
					View.Error(Text);
			}
			finally { AutoLock.Dispose(); }	
		}

		public static void Register(EventView View)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				m_EventViews.Add(View);
			}
			finally { AutoLock.Dispose(); }	
		}

		public static void Deregister(EventView View)
		{
			Threading.ThreadLocker.AutoLock AutoLock = new Threading.ThreadLocker.AutoLock(m_Lock);
			try
			{
				// Deregistering a view that was never registered does nothing.
				if (m_EventViews.Contains(View) == false)
					return;
				m_EventViews.Remove(View);
			}
			finally { AutoLock.Dispose(); }						
		}
	} // Class
}
