// Stand-in for the GooglePlayGames.BasicApi namespace: the scripts only name it in a using line.
namespace GooglePlayGames.BasicApi
{
    internal static class GooglePlayGamesBasicApiNamespace
    {
    }
}
