// Stand-in for the Taptic (haptics) plug-in: no device here, so each feedback is printed.
using UnityEngine;

public enum NotificationFeedback { Success, Error }

public enum ImpactFeedback { Light }

public static class TapticManager
{
    public static void Notification(NotificationFeedback feedback) => Debug.Log("Taptic: notification " + feedback);
    public static void Impact(ImpactFeedback feedback) => Debug.Log("Taptic: impact " + feedback);
}
