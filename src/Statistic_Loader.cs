/*
 * Shows the end-of-level results screen when it is enabled. OnEnable stops the arena, clears
 * spawned agents and effects, mutes sound effects and resets the time scale. It also starts
 * UpdateUI, which fills in the run's figures and shows them one by one. UpdateUI then gets the
 * star count from GetsStarsCount, and for one or more stars ShowStars records the stars, shows the
 * level-up or missing-XP line, and animates each star in turn. The figures come from
 * StatisticsManager.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

public class Statistic_Loader : MonoBehaviour
{
    public TextMeshProUGUI Time;
    public TextMeshProUGUI Shots;
    public TextMeshProUGUI Accuracy;
    public TextMeshProUGUI Kills;
    public TextMeshProUGUI Headshots;
    public TextMeshProUGUI Legshots;
    public TextMeshProUGUI Armshots;
    public TextMeshProUGUI XP;

    /// <summary>
    /// Each star slot has a black object and a yellow object. ShowStars swaps black for yellow for
    /// each earned star, after that star's explosion.
    /// </summary>
    public GameObject BlackStar1;
    public GameObject BlackStar2;
    public GameObject BlackStar3;
    public GameObject YellowStar1;
    public GameObject YellowStar2;
    public GameObject YellowStar3;

    public GameObject Explosion1;
    public GameObject Explosion2;
    public GameObject Explosion3;

    public TextMeshProUGUI TopText;
    public TextMeshProUGUI BottomText;

    public GameObject StarsHolder;

    private void OnEnable()
    {
        // Enabling the results screen ends play: spawning stops, spawned agents and effects are
        // put away, and sound effects are muted before the figures show.
        Singleton<Dispather>.GetInstance().Respawner.ArenaOff();
        Singleton<Dispather>.GetInstance().Respawner.StopSpawn();
        Singleton<Dispather>.GetInstance().Respawner.DespawnAll();
        Singleton<EffectManager>.GetInstance().PutAllBack();
        MuteSounds();
        // StartCoroutine fails on an inactive behaviour, so the reveal starts only while this
        // component is active and enabled.
        if (isActiveAndEnabled) StartCoroutine(UpdateUI());
        Singleton<Dispather>.GetInstance().Achievements.UnlockAchievements();

        // The reveal waits use WaitForSeconds, which counts scaled time and does not advance at a
        // scale of 0, so the scale is set back to 1 here.
        Singleton<TimeController>.GetInstance().SetTimeScale(1);
    }

    void PostScores()
    {
    }

    void MuteSounds()
    {
        var mixers = new List<AudioMixerGroup>();
        mixers.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
        var Mixer = mixers.Find(query => query.name == "Master").audioMixer;
        // -80 is the bottom of a mixer's volume range. This silences the Sounds parameter, while
        // Music keeps its level.
        Mixer.SetFloat("Sounds", -80f);
    }

    private IEnumerator UpdateUI()
    {
        // All texts are filled in before the reveal, so each line already shows its figure when it
        // is activated below.
        Time.text = Singleton<StatisticsManager>.GetInstance().GetTimeAsString();
        Shots.text = Singleton<StatisticsManager>.GetInstance().Shots.ToString();
        Accuracy.text = GetPercentage(Singleton<StatisticsManager>.GetInstance().Hits, Singleton<StatisticsManager>.GetInstance().Shots);
        Kills.text = Singleton<StatisticsManager>.GetInstance().Kills.ToString();
        Headshots.text = GetPercentage(Singleton<StatisticsManager>.GetInstance().HeadShots, Singleton<StatisticsManager>.GetInstance().Shots);
        Armshots.text = GetPercentage(Singleton<StatisticsManager>.GetInstance().ArmShots, Singleton<StatisticsManager>.GetInstance().Shots);
        Legshots.text = GetPercentage(Singleton<StatisticsManager>.GetInstance().LegShots, Singleton<StatisticsManager>.GetInstance().Shots);
        XP.text = Singleton<StatisticsManager>.GetInstance().GetXPGained().ToString();


        // The figures appear 0.2 seconds apart in the order time, kills, shots, accuracy,
        // headshots, legshots, armshots and XP: 1.6 seconds in all before the one-second pause.
        yield return new WaitForSeconds(0.2f);
        Time.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Kills.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Shots.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Accuracy.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Headshots.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Legshots.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Armshots.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        XP.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        int stars = GetsStarsCount();

        // A zero-star result never starts ShowStars, so SetStars is not called and TopText,
        // already set by GetsStarsCount, stays hidden.
        if (stars > 0 && isActiveAndEnabled)
        {
            StartCoroutine(ShowStars(stars));
        }
    }

    /// <summary>
    /// The checks run from loosest to strictest, and each match overwrites ret and TopText, so the
    /// last true check wins: 25 bites gives 1 star, 12 gives 2, 3 gives 3, and any negative count
    /// gives 0.
    /// </summary>
    private int GetsStarsCount()
    {
        var ret = 1;

        TopText.text = Singleton<LocalizationManager>.GetInstance().Localize("<1STAR>");

        if (Singleton<StatisticsManager>.GetInstance().Bites <= 20)
        {
            ret = 2;
            
            TopText.text = Singleton<LocalizationManager>.GetInstance().Localize("<2STAR>");
        }

        if (Singleton<StatisticsManager>.GetInstance().Bites <= 5)
        {
            ret = 3;

            TopText.text = Singleton<LocalizationManager>.GetInstance().Localize("<3STAR>");
        }

        if (Singleton<StatisticsManager>.GetInstance().Bites < 0)
        {
            ret = 0;

            TopText.text = Singleton<LocalizationManager>.GetInstance().Localize("<0STAR>");
        }

        return ret;
    }

    private IEnumerator ShowStars(int starcount)
    {
        // The star count is recorded with Levels_Manager before any of the animation runs.
        Singleton<Levels_Manager>.GetInstance().SetStars(starcount);
        StarsHolder.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        TopText.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        // The starting level comes from total XP minus the XP gained this run. If it differs from
        // the level at current XP, a level-up line is shown; otherwise the line shows the XP still
        // missing.
        int PlayerLevelStart = Singleton<StatisticsManager>.GetInstance().GetLevelByXP(
                                         Singleton<StatisticsManager>.GetInstance().XP - Singleton<StatisticsManager>.GetInstance().GetXPGained());
        int PlayerLevelEnd = Singleton<StatisticsManager>.GetInstance().GetLevelByXP(Singleton<StatisticsManager>.GetInstance().XP);

        if (PlayerLevelEnd - PlayerLevelStart > 0)
        {

            BottomText.text = Singleton<LocalizationManager>.GetInstance().Localize("<Level>") +
                    " " + Singleton<StatisticsManager>.GetInstance().PlayerLevel.ToString() +
                    " " + Singleton<LocalizationManager>.GetInstance().Localize("<Reached>") + "!";

        }
        else
        {

            // The line begins with GetLevelValue for the next level minus current XP: if that call
            // returns 500 and XP is 450, the text starts with 50.
            int PlayerLevelNext = Singleton<StatisticsManager>.GetInstance().GetLevelValue(PlayerLevelEnd + 1);

            BottomText.text = (PlayerLevelNext - Singleton<StatisticsManager>.GetInstance().XP) +
                    " " + Singleton<LocalizationManager>.GetInstance().Localize("<XPBefore>") + "!";

        }
        BottomText.gameObject.SetActive(true);

        // The nested checks show the stars in sequence. Each waits one second, shows its
        // explosion, then swaps black for yellow 0.2 seconds later, so three stars take 3.6
        // seconds.
        if (starcount >= 1)
        {
            yield return new WaitForSeconds(1f);
            Explosion1.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            BlackStar1.SetActive(false);
            YellowStar1.SetActive(true);

            if (starcount >= 2)
            {  
                yield return new WaitForSeconds(1f);
                Explosion2.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                BlackStar2.SetActive(false);
                YellowStar2.SetActive(true);

                if (starcount >= 3)
                {
                    yield return new WaitForSeconds(1f);
                    Explosion3.SetActive(true);
                    yield return new WaitForSeconds(0.2f);
                    BlackStar3.SetActive(false);
                    YellowStar3.SetActive(true);
                }
            }
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
    public void HideStars()
    {
        // This hides the whole star group, including any yellow stars already shown.
        StarsHolder.SetActive(false);
    }

    /// <summary>
    /// Returns part as a whole-number percentage of full, truncated: 7 of 9 is 77.7 and shows as
    /// 77%. A full of zero returns 0% instead of dividing by zero.
    /// </summary>
    string GetPercentage(int part, int full)
    {
        if (full == 0)
        {
            return "0%";
        }

        return ((int)(((float)part / full) * 100)) + "%";
    }
}
