/*
 * Immutable pair of a sender and a message object carried by notification-center posts; Empty
 * builds a new all-null instance on each access.
 */
using System;

namespace NotificationCenter
{
	public class Notification
	{
		private readonly Object m_sender;
		private readonly Object m_message;

		public Notification(Object p_sender, Object p_message)
		{
			m_sender = p_sender;
			m_message = p_message;
		}

		public static Notification Empty
		{
			get { return new Notification(null, null); }
		}

		public Object Sender
		{
			get { return m_sender;  }
		}

		public Object Message
		{
			get { return m_message;  }
		}
	}

}
