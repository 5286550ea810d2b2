using System;
using System.Collections.Generic;
using UnityEngine;

// Calls the registered update functions every frame or every given number of seconds
// (the net check, the ping check, the actors, the user's action timers). GameMain steps it each frame.
public class NrUpdaeProcessor : foundation.NrTSingleton<NrUpdaeProcessor>
{
    class Entry
    {
        public Action Func;
        public float Interval;
        public float Next;
    }

    readonly List<Entry> _entries = new List<Entry>();

    NrUpdaeProcessor()
    {
    }

    // fInterval 0: every frame; else every fInterval seconds. A function is registered once.
    public void AddUpdate(Action func, float fInterval)
    {
        if (func == null)
            return;
        for (int i = 0; i < _entries.Count; i++)
        {
            if (_entries[i].Func == func)
            {
                _entries[i].Interval = fInterval;
                return;
            }
        }
        Entry e = new Entry();
        e.Func = func;
        e.Interval = fInterval;
        e.Next = Time.realtimeSinceStartup + fInterval;
        _entries.Add(e);
    }

    public void DellUpdate(Action func)
    {
        for (int i = _entries.Count - 1; i >= 0; i--)
        {
            if (_entries[i].Func == func)
                _entries.RemoveAt(i);
        }
    }

    public int Count { get { return _entries.Count; } }

    public void Update()
    {
        float now = Time.realtimeSinceStartup;
        Entry[] entries = _entries.ToArray();
        for (int i = 0; i < entries.Length; i++)
        {
            Entry e = entries[i];
            if (e.Interval > 0f && now < e.Next)
                continue;
            e.Next = now + e.Interval;
            e.Func();
        }
    }
}
