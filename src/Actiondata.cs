/*
 * Holds the action state for one uid: a duration, a sending flag and a list of received action
 * data, all starting at zero, false or empty.
 */
using System.Collections.Generic;

public class ActionData {
    public int uid;
    public float duration;
    public bool isSending;
    public List<ReceiveActionData> recvActionData;

    public ActionData() {
        uid = 0;
        duration = 0;
        isSending = false;
        recvActionData = new List<ReceiveActionData>();
    }
}
