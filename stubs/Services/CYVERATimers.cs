// Stand-in for the CYVERATimers namespace: the scripts only name it in a using line.
namespace CYVERATimers
{
    internal static class CYVERATimersNamespace
    {
    }
}
