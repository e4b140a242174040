using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named timers on one object, counted in game seconds or in Updates. After the first call, back
/// is called again each interval for loopRepetitionLen more times while it returns true; a
/// negative count (or uint's wrap of 0 - 1) repeats until back returns false.
/// </summary>
public class Itimer : MonoBehaviour
{
    private class timerItem
    {
        public timeEventBack back;
        public bool inUpdates;
        public double interval;
        public double passed;
        public long repeats;
    }

    private Dictionary<string, timerItem> timers = new Dictionary<string, timerItem>();

    public bool addTimer_Sec(string name, timeEventBack back, double intervalLen, uint loopRepetitionLen)
    {
        return addTimer(name, back, false, intervalLen, loopRepetitionLen == uint.MaxValue ? -1 : loopRepetitionLen);
    }

    /// <summary>
    /// intervalLen 0 fires on the next Update.
    /// </summary>
    public bool addTimer_Update(string name, timeEventBack back, int intervalLen, int loopRepetitionLen)
    {
        return addTimer(name, back, true, intervalLen + 1, loopRepetitionLen);
    }

    private bool addTimer(string name, timeEventBack back, bool inUpdates, double interval, long repeats)
    {
        // A name already running on this object is refused.
        if (timers.ContainsKey(name)) return false;
        timerItem item = new timerItem();
        item.back = back;
        item.inUpdates = inUpdates;
        item.interval = interval;
        item.repeats = repeats;
        timers.Add(name, item);
        return true;
    }

    void Update()
    {
        foreach (KeyValuePair<string, timerItem> pair in new List<KeyValuePair<string, timerItem>>(timers))
        {
            timerItem item = pair.Value;
            item.passed += item.inUpdates ? 1 : Time.deltaTime;
            // The small margin keeps float steps that add up to the interval from missing it.
            if (item.passed < item.interval - 0.0001) continue;
            item.passed = 0;
            bool again = item.back(pair.Key) && item.repeats != 0;
            if (again)
            {
                if (item.repeats > 0) item.repeats--;
            }
            else if (timers.TryGetValue(pair.Key, out timerItem now) && now == item)
            {
                timers.Remove(pair.Key);
            }
        }
    }
}
