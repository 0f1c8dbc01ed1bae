/*
 * Sorts integer notification ids into three fixed groups, each checked by a linear scan of its own
 * static list. The lists share no id, so at most one check answers true for a given id, and an id
 * in none of them, such as 3, makes every check return false.
 */
using System.Collections.Generic;

public static class FENRARIXVerifyNotification {
    private static List<int> notification_id_list = new List<int>() {
        0,
        9,
        21,
        22,
        27,
        47,
        49,
        65
    };

    private static List<int> notification_id_queue_list = new List<int>() {
        19,
        37,
        61,
        62
    };

    private static List<int> popup_id_list = new List<int>() {
        1,
        2,
        10,
        25
    };

    /// <summary>
    /// Stops at the first match; for example, 27 returns true at the sixth entry.
    /// </summary>
    public static bool IsNotification(int notification_id) {
        foreach (int id in notification_id_list) {
            if (notification_id == id) {
                return true;
            }
        }

        return false;
    }

    public static bool IsNotificationQueue(int notification_id) {
        foreach (int id in notification_id_queue_list) {
            if (notification_id == id) {
                return true;
            }
        }

        return false;
    }

    public static bool IsPopup(int notification_id) {
        foreach (int id in popup_id_list) {
            if (notification_id == id) {
                return true;
            }
        }

        return false;
    }
}
