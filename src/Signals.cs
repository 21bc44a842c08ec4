/*
 * Process-wide signal hub that maps each Signal value to a list of parameterless listeners.
 * Dispatch logs the signal and calls its listeners in registration order. If any null entry turns
 * up, it strips nulls from every list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Signals : Singleton<Signals>, IDestroyable, ISignals
{
    /// <summary>
    /// Keys are created on the first AddListener for a signal and stay after their list is emptied.
    /// </summary>
    private Dictionary<Signal, List<Action>> _signalsDictionary = new Dictionary<Signal, List<Action>>();
    private bool isDirty = false;

    /// <summary>
    /// Null listeners and duplicates, compared by delegate equality, are ignored, so a listener
    /// runs at most once per dispatch.
    /// </summary>
    public void AddListener(Signal signal, Action listener)
    {
        if (listener == null) return;

        if (!_signalsDictionary.ContainsKey(signal))
        {
            _signalsDictionary.Add(signal, new List<Action>());
        }
        if (_signalsDictionary[signal].Contains(listener))
            return;

        _signalsDictionary[signal].Add(listener);
    }

    public void RemoveListener(Signal signal, Action listener)
    {
        if (listener == null) return;

        if (!_signalsDictionary.ContainsKey(signal))
            return;

        // Removes every delegate equal to the given one.
        _signalsDictionary[signal].RemoveAll(query => query == listener);
    }

    public void RemoveAllListeners(Signal signal)
    {
        if (!_signalsDictionary.ContainsKey(signal)) return;

        _signalsDictionary[signal].Clear();
    }

    public void Dispatch(Signal signal)
    {
        Dispather.GetInstance().Logger.WriteLog("Dispatch ", signal.ToString());

        // Reset on each call so that null entries seen in one dispatch don't trigger cleanup on a
        // later one.
        isDirty = false;
        if (!_signalsDictionary.ContainsKey(signal)) return;
        // A copy is walked, so a listener that removes itself does not make the next one miss the
        // signal.
        Action[] listeners = _signalsDictionary[signal].ToArray();
        for (int i = 0; i < listeners.Length; i++)
        {
            if (listeners[i] != null)
                listeners[i]();
            else
                isDirty = true;

        }

        if (isDirty)
            CleanupDictionary();
    }

    /// <summary>
    /// Removes null entries from the list of every signal, not just the one being dispatched.
    /// </summary>
    public void CleanupDictionary()
    {
        Dispather.GetInstance().Logger.WriteLog("Signal Dictionary is dirty");

        foreach (var signal in _signalsDictionary)
        {
            signal.Value.RemoveAll(query => query == null);
        }

    }
}
