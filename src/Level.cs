/*
 * One button of the menu's level select, cloned from a template by UI_Control. SetLevelData shows
 * the level's name, icon, earned stars and lock, and makes the button load the level unless it is
 * locked. A level is locked when the list marks it so, or while the level that unlocks it is not
 * completed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public string id;

    public TextMeshProUGUI Name;
    public Image Icon;
    /// <summary>
    /// One object per star, shown up to the stars earned.
    /// </summary>
    public GameObject[] Stars;
    public GameObject Lock;

    public void SetLevelData()
    {
        Levels_Manager.Level level = Singleton<Levels_Manager>.GetInstance().GetLevelByID(id);
        LevelData data = PlayerBinaryDataManager.GetLevelData(id);
        bool locked = level.Locked || (!string.IsNullOrEmpty(level.UnlockID) && !PlayerBinaryDataManager.GetLevelData(level.UnlockID).isCompleted);

        Name.text = Singleton<LocalizationManager>.GetInstance().Localize(level.Name);
        Icon.sprite = level.Icon;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < data.Stars);
        }
        Lock.SetActive(locked);

        Button button = GetComponent<Button>();
        button.interactable = !locked;
        if (!locked)
            button.onClick.AddListener(delegate { Singleton<Levels_Manager>.GetInstance().LoadLevel(id); });
    }
}
