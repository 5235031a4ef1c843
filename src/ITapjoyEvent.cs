/*
 * Receiver contract for Tapjoy event callbacks: send succeeded or failed, content ready, appeared
 * and disappeared, and requested actions. Each callback is passed the TapjoyEvent it concerns.
 */
using UnityEngine;

public interface ITapjoyEvent
{
     void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);

     void SendEventFailed(TapjoyEvent tapjoyEvent, string error);

     void ContentIsReady(TapjoyEvent tapjoyEvent, int status);

     void ContentDidAppear(TapjoyEvent tapjoyEvent);

     void ContentDidDisappear(TapjoyEvent tapjoyEvent);

     void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}
