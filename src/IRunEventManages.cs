using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named events. A behaviour that is an IEventHandler registers for a name; send calls every live
/// one in registration order, hidden or not, and drops destroyed ones.
/// </summary>
public class IRunEventManages
{
    private static Dictionary<string, List<MonoBehaviour>> handlers = new Dictionary<string, List<MonoBehaviour>>();

    public static bool on(MonoBehaviour monoBehaviour, string name)
    {
        if (!(monoBehaviour is IEventHandler)) return false;
        if (!handlers.ContainsKey(name))
        {
            handlers.Add(name, new List<MonoBehaviour>());
        }
        if (handlers[name].Contains(monoBehaviour)) return false;
        handlers[name].Add(monoBehaviour);
        return true;
    }

    public static bool unOn(MonoBehaviour monoBehaviour, string name)
    {
        return handlers.ContainsKey(name) && handlers[name].Remove(monoBehaviour);
    }

    /// <summary>
    /// Returns whether any live handler got the event.
    /// </summary>
    public static bool send(string name, List<Object> uobjects, List<object> objects)
    {
        if (!handlers.ContainsKey(name)) return false;
        List<MonoBehaviour> list = handlers[name];
        list.RemoveAll(handler => handler == null);
        foreach (MonoBehaviour handler in list.ToArray())
        {
            if (handler != null)
            {
                ((IEventHandler)handler).onEventHandler(name, uobjects, objects);
            }
        }
        return list.Count > 0;
    }
}
