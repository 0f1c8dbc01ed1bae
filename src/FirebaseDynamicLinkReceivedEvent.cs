/*
 * UnityEvent carrying dynamic-link arguments, serializable so listeners can be assigned in the
 * Inspector.
 */
using Firebase.DynamicLinks;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

[Serializable]
public class FirebaseDynamicLinkReceivedEvent : UnityEvent<ReceivedDynamicLinkEventArgs>
{ }
