/*
 * Gives a concrete subclass of UnityEvent whose listeners take one bool argument.
 */
using UnityEngine.Events;

public class FacebookLoginFailedEvent : UnityEvent<bool>
{

}
