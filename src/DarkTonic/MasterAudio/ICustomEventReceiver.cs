/*
 * Contract for objects that receive named custom events with an origin point: they can be checked,
 * queried per event name, registered and unregistered, and can list their event groups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
public interface ICustomEventReceiver
{
    void CheckForIllegalCustomEvents();
    void ReceiveEvent(string customEventName, Vector3 originPoint);
    bool SubscribesToEvent(string customEventName);
    void RegisterReceiver();
    void UnregisterReceiver();
		IList<AudioEventGroup> GetAllEvents();
}
}
