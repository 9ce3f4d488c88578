/*
 * Ranks notification prefabs by calling Step on each one and sorting them by Weight, highest
 * first. It also instantiates a chosen prefab under a UI parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationSystem : MonoBehaviour
{

    public List<Notification> NotificationPrefabs = new List<Notification>();
    public Transform NotificationUiParent;

    List<Notification> _notificationsSortedByWeight = new List<Notification>();

    public List<Notification> NotificationsSortedByWeight
    {
        get
        {
            return _notificationsSortedByWeight;
        }
    }

    public Notification MostImportantNotification
    {
        get
        {
            // This is valid only after Step has filled the list; with no prefabs it throws
            // ArgumentOutOfRangeException.
            return _notificationsSortedByWeight[0];
        }
    }

    public void Step()
    {
        _notificationsSortedByWeight.Clear();
        // Prefabs are visited in reverse order. List.Sort is not stable, so the order among equal
        // weights is not guaranteed.
        for (int i = NotificationPrefabs.Count - 1; i >= 0; i--)
        {
            NotificationPrefabs[i].Step();
            _notificationsSortedByWeight.Add(NotificationPrefabs[i]);
        }

        _notificationsSortedByWeight.Sort(delegate (Notification n1, Notification n2) { return n2.Weight.CompareTo(n1.Weight); });
    }

    public Notification InstantiateNotification(Notification notificationPrefab, Transform uiParent)
    {
        var notification = Instantiate(notificationPrefab.gameObject, Vector3.zero, Quaternion.identity, uiParent);

        var n = notification.GetComponent<Notification>();

        // After instantiation the notification is placed at zero local position under its parent.
        n.transform.localPosition = Vector3.zero;

        return n;
    }
}
