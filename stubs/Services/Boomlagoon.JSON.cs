// Stand-in for the Boomlagoon.JSON namespace: the scripts only name it in a using line.
namespace Boomlagoon.JSON
{
    internal static class BoomlagoonJSONNamespace
    {
    }
}
