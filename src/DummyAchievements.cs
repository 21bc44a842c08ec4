/*
 * Stands in for an achievements service and only writes log lines through the Dispather's current
 * logger. Loading logs on the calling thread. Every unlock or increment call starts its own new
 * thread that writes one line, so callers return at once, and lines from separate calls may appear
 * in any order.
 */
using System;
using System.Threading;

public class DummyAchievements : Singleton<DummyAchievements>, IAchievements
{    
    public void LoadAchievements()
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Achievements Loaded");
    }

    public void UnlockAchievements()
    {
        // One new thread per call, so the method returns before the line is written.
        new Thread(delegate()
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog("Check all Achievements");
        }).Start();
    }

    public void UnlockAchievement(AchievementListZD2 achievement)
    {
        new Thread(delegate()
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog("Unlock " + achievement.ToString());
        }).Start();        
    }

    public void UnlockAchievement(AchievementListZD1 achievement)
    {
        new Thread(delegate () 
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog("Unlock " + achievement.ToString());
        }).Start();
    }

    public void IncrementAchievement(AchievementListZD2 achievement, int value)
    {
        new Thread(delegate()
        {
            // The message reports the value passed in as given; no running total is kept.
            Singleton<Dispather>.GetInstance().Logger.WriteLog("Increment " + achievement.ToString() + " to " + value.ToString());
        }).Start();
    }

    public void IncrementAchievement(AchievementListZD1 achievement, int value)
    {
        new Thread(delegate()
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog("Increment " + achievement.ToString() + " to " + value.ToString());
        }).Start();
    }

    public Action<string> AchievementUnlocked { get; set; }
}
