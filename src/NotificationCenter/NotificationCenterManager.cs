/*
 * Routes named notifications to callbacks through one shared instance. AddObserver files a
 * delegate under a name, creating that name's list on first use, and PostNotification calls each
 * delegate under that name in the order added; names with no observers are ignored.
 */
using System;
using System.Collections.Generic;

namespace NotificationCenter
{
	public class NotificationCenterManager
	{
		public delegate void NotificationDelegate(Notification p_notification);

		private static readonly NotificationCenterManager m_instance = new NotificationCenterManager();
		private readonly Dictionary<String, List<NotificationDelegate>> m_observers = new Dictionary<String, List<NotificationDelegate>>();

		public static NotificationCenterManager Instance
		{
			get { return m_instance; }
		}

		public void AddObserver(NotificationDelegate p_observer, String p_name)
		{
			if (!m_observers.ContainsKey(p_name))
			{
				m_observers[p_name] = new List<NotificationDelegate>();
			}
			m_observers[p_name].Add(p_observer);
		}

		public void PostNotification(String p_name, Notification p_notification)
		{
			List<NotificationDelegate> observers;
			if (m_observers.TryGetValue(p_name, out observers))
			{
				// An observer added to this name from inside a callback changes the list mid-loop,
				// and List enumeration then throws.
				foreach (NotificationDelegate observer in observers)
				{
					observer(p_notification);
				}
			}
		}

		public void PostNotification(String p_name)
		{
			PostNotification(p_name, Notification.Empty);
		}
	}

}
