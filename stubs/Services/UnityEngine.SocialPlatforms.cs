// Stand-in for the UnityEngine.SocialPlatforms namespace: the scripts only name it in a using line.
namespace UnityEngine.SocialPlatforms
{
    internal static class UnityEngineSocialPlatformsNamespace
    {
    }
}
