/*
 * Avoids opening a second notification window while one is still visible, and remembers the last
 * message so it can be shown again. Both Show overloads build a fresh view only when there is no
 * view or the current one is hidden. Each view's Closed handler clears the stored reference. Close
 * acts only on a visible view.
 */
using AlmeRo.Dialogs;
using System;
using System.Windows;
namespace AlmeRo
{
	public class MitarixDrawNotification
	{
		/// <summary>
		/// Last message that actually opened a window; the parameterless Show reuses it.
		/// </summary>
		private string message_temp = "";

		private MitarixDrawNotificationView notificationview;

		public void Show()
		{
			if (notificationview == null || !notificationview.IsVisible)
			{
				notificationview = new MitarixDrawNotificationView(message_temp);
				MitarixDrawNotificationView mitarixDrawNotificationView = notificationview;
				mitarixDrawNotificationView.Closed += delegate(object sender, EventArgs e)
				{
					// Dropping the reference on close makes the next Show build a new window.
					notificationview = null;
				};
				notificationview.Show();
			}
		}

		public void Show(string message)
		{
			if (notificationview == null || !notificationview.IsVisible)
			{
				notificationview = new MitarixDrawNotificationView(message);
				// Updated only when a window opens, so a message passed while one is visible is
				// discarded.
				message_temp = message;
				MitarixDrawNotificationView mitarixDrawNotificationView = notificationview;
				mitarixDrawNotificationView.Closed += delegate(object sender, EventArgs e)
				{
					notificationview = null;
				};
				notificationview.Show();
			}
		}

		public void Close()
		{
			if (notificationview != null && notificationview.IsVisible)
			{
				notificationview.Close();
			}
		}
	}
}
