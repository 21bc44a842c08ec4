using System.Net.Sockets;
using System.Text;

/// <summary>
/// Sends each log line as one UDP datagram to Host:Port.
/// </summary>
public class NetworkLogger : Singleton<NetworkLogger>, ILogger
{
    public string Host = "127.0.0.1";
    public int Port = 9999;

    private readonly object _lock = new object();
    private UdpClient _client;

    public void WriteLog(params object[] args)
    {
        byte[] data = Encoding.UTF8.GetBytes(string.Concat(args));
        lock (_lock)
        {
            if (_client == null)
                _client = new UdpClient();
            _client.Send(data, data.Length, Host, Port);
        }
    }
}
