/*
 * Checks that a post reaches each observer of its name, in the order added, and none of another
 * name, and that posting an unobserved name does nothing.
 */
using System.Collections.Generic;
using NotificationCenter;
using Xunit;

namespace MuxCalc.Tests
{
	public class NotificationCenterManagerTests
	{
		[Fact]
		public void PostReachesEachObserverOfItsNameOnly()
		{
			var received = new List<string>();
			// The instance is process-wide, so these observers outlive the test; test-only names
			// keep other posts away from them.
			var manager = NotificationCenterManager.Instance;
			manager.AddObserver(n => received.Add("first:" + n.Message), "TestTypedNotification");
			manager.AddObserver(n => received.Add("second:" + n.Message), "TestTypedNotification");
			manager.AddObserver(n => received.Add("other:" + n.Message), "TestOtherNotification");

			manager.PostNotification("TestTypedNotification", new Notification(this, "7"));
			Assert.Equal(new[] { "first:7", "second:7" }, received);

			manager.PostNotification("TestUnobservedNotification", new Notification(this, "8"));
			manager.PostNotification("TestOtherNotification");
			Assert.Equal(new[] { "first:7", "second:7", "other:" }, received);
		}
	}
}
