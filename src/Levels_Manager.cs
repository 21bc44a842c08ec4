/*
 * Keeps the ordered list of levels and moves between them, resetting checkpoint and progress
 * records in PlayerBinaryDataManager along the way. Every record change follows the same pattern:
 * get the LevelData for an ID, change it, then write it back with SetLevelData. LoadLevel loads a
 * level's scene and falls back to the menu scene when the ID is unknown.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class Levels_Manager : Singleton<Levels_Manager>
{
    [Serializable]
    public class Level
    {
        public string ID;
        public bool isArena;
        public Sprite Icon;
        public string Name;
        public string UnlockID;
        public bool Locked = false;
        public string NextLevelID;
        public string SceneName;
        public TextAsset BinaryGameDatAsset;
    }

    public List<Level> LevelDictionary = new List<Level>();
    public Level currentLevel;
    [HideInInspector]
    public bool AutoLoad = false;
    [HideInInspector]
    public int NextLevelID = -1;

    public Level FirstLevel()
    {
        // The first list entry is where a new game starts; an empty list throws here.
        return LevelDictionary[0];
    }

    public void NewGame()
    {
        string ID = FirstLevel().ID;
        ClearCheckpoint(ID);
        LoadLevel(ID);
    }

    public void ClearCheckpoint(string id)
    {
        LevelData ld = PlayerBinaryDataManager.GetLevelData(id);
        ld.Checkpoints.Clear();
        // A fresh game or level keeps exactly one default checkpoint.
        ld.Checkpoints.Add(new LevelData.Checkpoint());
        PlayerBinaryDataManager.SetLevelData(id, ld);
    }

    public void Continue()
    {
        LoadLevel(PlayerBinaryDataManager.LastLevelID);
    }

    public Level GetLevelByID(string id)
    {
        return LevelDictionary.Find(query => query.ID == id);
    }

    public void LoadLevel(string id)
    {
        AutoLoad = false;
        // Pending auto-load state is reset on every load.
        NextLevelID = -1;
        PlayServices.GetInstance().ShowLoader(0.1f);
        Levels_Manager.Level level = GetLevelByID(id);
        currentLevel = level;
        // An ID that matches no level, null included, sends the player to the menu scene at build
        // index 0.
        if (level == null)
        {
            Dispather.GetInstance().Analytics.Send(AnalyticsEvents.MainMenu);
            SceneManager.LoadScene(0, LoadSceneMode.Single);
        }
        else
        {
            // Arena levels are not recorded as the last level, so Continue returns to the last
            // non-arena level.
            if (!level.isArena)
            {
                PlayerBinaryDataManager.LastLevelID = level.ID;
            }
            List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
            groups.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
            AudioMixer master = groups.Find(query => query.name == "Master").audioMixer;
            // -80 dB is the mixer's silence floor, so the Sounds parameter is muted before the
            // scene changes.
            master.SetFloat("Sounds", -80f);
            Dispather.GetInstance().Analytics.Send(AnalyticsEvents.Level, new AnalyticsData("levelID", level.ID));
            SceneManager.LoadScene(level.SceneName, LoadSceneMode.Single);
        }
    }

    IEnumerator LoadBundledLevel(string sceneName)
    {
        WWW bundle = WWW.LoadFromCacheOrDownload("file:///Volumes/Development/ZD2_V31_TextMeshPro/AssetBundles/Android/levels", 0);
        RuntimeUIManager.GetInstance().BuildLoader(this.name);
        yield return bundle;
        RuntimeUIManager.GetInstance().DestroyLoader(this.name);
        SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene(0, LoadSceneMode.Single);
    }

    public void ReplayLastCheckpoint()
    {
        this.LoadLevel(currentLevel.ID);
    }

    public void ReplayFromStart()
    {
        LevelData level = PlayerBinaryDataManager.GetLevelData(currentLevel.ID);
        // Only checkpoints whose CheckpointID is -1 survive before the reload.
        level.Checkpoints.RemoveAll(query => query.CheckpointID != -1);
        PlayerBinaryDataManager.SetLevelData(currentLevel.ID, level);
        ReplayLastCheckpoint();
    }

    public void LoadNextLevel()
    {
        if (string.IsNullOrEmpty(currentLevel.NextLevelID))
        {
            LoadMenu();
            return;
        }
        LevelData level = PlayerBinaryDataManager.GetLevelData(currentLevel.NextLevelID);

        // The next level's checkpoints are reset even when that level turns out to be locked and
        // the menu loads instead.
        level.Checkpoints.Clear();
        level.Checkpoints.Add(new LevelData.Checkpoint());
        PlayerBinaryDataManager.SetLevelData(currentLevel.NextLevelID, level);
        if (GetLevelByID(currentLevel.NextLevelID).Locked)
        {
            LoadMenu();
            return;
        }
        LoadLevel(currentLevel.NextLevelID);
    }

    public void SetStars(int stars)
    {
        LevelData level = PlayerBinaryDataManager.GetLevelData(currentLevel.ID);
        // Keeps the best result: a stored 2 and a new 1 leave 2.
        level.Stars = Mathf.Max(stars, level.Stars);
        PlayerBinaryDataManager.SetLevelData(currentLevel.ID, level);
    }

    public void CompleteLevel()
    {
        LevelData level = PlayerBinaryDataManager.GetLevelData(currentLevel.ID);
        // Completion is only ever set here, never cleared.
        level.isCompleted = true;
        PlayerBinaryDataManager.SetLevelData(currentLevel.ID, level);
    }
}
