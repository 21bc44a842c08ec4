/// <summary>
/// Log sink; FileLogger appends lines to a file and NetworkLogger sends UDP datagrams.
/// </summary>
public interface ILogger
{
    void WriteLog(params object[] args);
}
