/*
 * Keeps an achievement catalogue asset with one entry list per achievement enum. When the asset is
 * enabled and either list is empty, Fill rebuilds both lists with one entry per enum value and a
 * Name derived from that value's name. Description and Icon are left for editing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class AchievementsList : ScriptableObject
{
    #region EntryClasses
    [System.Serializable]
    public abstract class AchievementEntry
    {
        public string Name;
        public string Description;
        public Sprite Icon;
    }
    [System.Serializable]
    public class AchievementEntryZD1 : AchievementEntry
    {
        public AchievementListZD1 ID;
    }
    [System.Serializable]
    public class AchievementEntryZD2 : AchievementEntry
    {
        public AchievementListZD2 ID;
    }

    #endregion

    public List<AchievementEntryZD1> AchievementsZD1 = new List<AchievementEntryZD1>();
    public List<AchievementEntryZD2> AchievementsZD2 = new List<AchievementEntryZD2>();

    void OnEnable()
    {
        // Fill clears both lists, so one empty list also wipes any edits made to the other list.
        if (AchievementsZD1.Count == 0 || AchievementsZD2.Count == 0)
        {
            Fill();
        }
    }

    void Fill()
    {

        AchievementsZD1.Clear();
        AchievementsZD2.Clear();

        foreach (AchievementListZD1 ID in Enum.GetValues(typeof(AchievementListZD1)))
        {
            AchievementEntryZD1 Achievement = new AchievementEntryZD1();
            Achievement.ID = ID;
            string name = ID.ToString();
            // The name is the text after the first underscore, with underscores turned to spaces
            // and the first letter capitalized: Ach_first_win gives First win. With no underscore,
            // IndexOf returns -1 and the whole name is used.
            string ClearName = name.Substring(name.IndexOf('_') + 1).Replace('_', ' ');
            Achievement.Name = ClearName.Substring(0, 1).ToUpper() + ClearName.Substring(1);
            AchievementsZD1.Add(Achievement);
        }
        foreach (AchievementListZD2 ID in Enum.GetValues(typeof(AchievementListZD2)))
        {
            AchievementEntryZD2 Achievement = new AchievementEntryZD2();
            Achievement.ID = ID;
            string name = ID.ToString();
            string ClearName = name.Substring(name.IndexOf('_') + 1).Replace('_', ' ');
            Achievement.Name = ClearName.Substring(0, 1).ToUpper() + ClearName.Substring(1);
            AchievementsZD2.Add(Achievement);
        }
        this.Save();
        
    }
}
