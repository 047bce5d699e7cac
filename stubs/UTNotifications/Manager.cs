// Stand-in for UTNotifications, the push notifications plugin: Initialize registers the device
// with the push provider (OnSendRegistrationId), the manager keeps the shown notifications and the
// badge, and a host posts notifications (Post) and taps them (Click).
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public int id;
        public Dictionary<string, string> userData;

        public ReceivedNotification(int id, Dictionary<string, string> userData)
        {
            this.id = id;
            this.userData = userData;
        }
    }

    public class Manager
    {
        private static Manager _instance;

        public static Manager Instance
        {
            get { return _instance ?? (_instance = new Manager()); }
        }

        /// <summary>A fresh manager: no handlers, nothing shown.</summary>
        public static void Reset()
        {
            _instance = null;
        }

        public event Action<string, string> OnSendRegistrationId;
        public event Action<ReceivedNotification> OnNotificationClicked;

        public readonly List<ReceivedNotification> Shown = new List<ReceivedNotification>();
        public int Badge { get; private set; }

        private readonly string _registrationId = Guid.NewGuid().ToString("N");
        private int _lastId;

        public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
            OnSendRegistrationId?.Invoke("FCM", _registrationId);
            return true;
        }

        public void SetBadge(int badgeNumber)
        {
            Badge = badgeNumber;
        }

        public void HideNotification(int id)
        {
            Shown.RemoveAll(n => n.id == id);
        }

        public void CancelAllNotifications()
        {
            Shown.Clear();
        }

        /// <summary>Host side: a notification arrives and is shown.</summary>
        public ReceivedNotification Post(Dictionary<string, string> userData)
        {
            var notification = new ReceivedNotification(++_lastId, userData);
            Shown.Add(notification);
            Badge++;
            return notification;
        }

        /// <summary>Host side: the user taps a shown notification.</summary>
        public void Click(ReceivedNotification notification)
        {
            OnNotificationClicked?.Invoke(notification);
        }
    }
}
