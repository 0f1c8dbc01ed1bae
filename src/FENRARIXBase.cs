using UnityEngine;

/// <summary>
/// Base of the game's managers. The core, connection and game managers are looked up on each use,
/// so they work in subclasses that hide Awake or Start.
/// </summary>
public class FENRARIXBase : MonoBehaviour
{
    /// <summary>
    /// Why an item request was sent; its name goes to analytics.
    /// </summary>
    public enum RequestMode { NOTHING, NORMAL, BUY_FOR_MYSELF, BUY_FOR_PLAYER, EQUIP, UNEQUIP }

    /// <summary>
    /// Server alert ids. 66 is the duplicate login, as VJGameplayManager checks it; a room purchase
    /// is answered 1 (short of chips) or 3 (bought), as ViewerManager reads them; the server must
    /// send the same values.
    /// </summary>
    public enum NotificationType
    {
        SERVICE_ANOTHER = 66,
        ROOM_QUICK_PLAY_FAIL = 67,
        ROOM_CANT_DEALER = 68,
        ROOM_TIMEOUT = 69,
        SERVICE_AUTO_BUY = 70,
        SERVICE_ERROR = 1,
        SERVICE_SUCCESS = 3
    }

    protected bool isClicking;

    protected FENRARIXCoreManager CM
    {
        get { return FENRARIXCoreManager.Instance; }
    }

    protected FENRARIXConnectionManager CNM
    {
        get { return FENRARIXConnectionManager.Instance; }
    }

    public GameManager GM
    {
        get { return GameManager.Instance; }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }
}
