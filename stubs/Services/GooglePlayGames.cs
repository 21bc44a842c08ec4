// Stand-in for the GooglePlayGames namespace: the scripts only name it in a using line.
namespace GooglePlayGames
{
    internal static class GooglePlayGamesNamespace
    {
    }
}
