using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Appends each log line, with its time, to FileName under persistentDataPath.
/// </summary>
public class FileLogger : Singleton<FileLogger>, ILogger
{
    public string FileName = "log.txt";

    private readonly object _lock = new object();
    private string _path;

    private void InitOnAwake()
    {
        _path = Path.Combine(Application.persistentDataPath, FileName);
    }

    public void WriteLog(params object[] args)
    {
        lock (_lock)
        {
            File.AppendAllText(_path, DateTime.Now.ToString("s") + " " + string.Concat(args) + Environment.NewLine);
        }
    }
}
