/*
 * Joins its arguments into one string and writes it to the Unity log under a lock.
 */
using UnityEngine;

public class DebugLogger : Singleton<DebugLogger>, ILogger
{
    private readonly object _lock = new object();

    public void WriteLog(params object[] args)
    {
        lock (_lock)
        {
            Debug.Log(string.Concat(args));
        }
    }
}
