/*
 * Serializable UnityEvent that passes received Firebase Cloud Messaging arguments to
 * Inspector-assigned listeners.
 */
using Firebase.Messaging;

using UnityEngine.Events;
using System;

[System.Serializable]
public class FirebaseMessageReceivedEvent : UnityEvent<MessageReceivedEventArgs>
{}
