// Stand-in for the CYVERACommon namespace: the scripts only name it in a using line.
namespace CYVERACommon
{
    internal static class CYVERACommonNamespace
    {
    }
}
