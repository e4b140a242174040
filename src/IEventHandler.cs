/*
 * IRunEventManages.send calls this on each behaviour registered for an event name.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IEventHandler
{
    void onEventHandler(string eventName, List<Object> uobjects, List<object> objects);
}
