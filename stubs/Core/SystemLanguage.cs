// Stand-in for Unity's SystemLanguage: the languages the game's localization holds, and Unknown for any other.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English, Russian, Unknown
    }
}
