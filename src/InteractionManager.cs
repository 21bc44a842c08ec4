/*
 * Holds the one interaction prompt on screen. A target that the player walks into registers itself
 * with SetTarget, which shows the prompt button with the localized action text, coloured by the
 * positive flag. Clicking the button fills the prompt over the target's time, then calls the
 * target's Interact. ClearTarget hides the prompt only when the given target holds it, and stops a
 * fill in progress.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionManager : Singleton<InteractionManager>, IDestroyable
{
    public Button Prompt;
    public TextMeshProUGUI Text;
    public Image Fill;

    public Color PositiveColor = new Color(0.98039216f, 0.8627451f, 0.078431375f, 1);
    public Color NegativeColor = new Color(1, 0, 0, 1);

    private InteractionTarget Target;
    private float TimeToFill;

    private void InitOnAwake()
    {
        Prompt.onClick.AddListener(StartFill);
        Prompt.gameObject.SetActive(false);
    }

    public void SetTarget(InteractionTarget target, float timeToFill, string text, bool positive)
    {
        StopAllCoroutines();
        Target = target;
        TimeToFill = timeToFill;
        Text.text = Singleton<LocalizationManager>.GetInstance().Localize("<" + text + ">");
        Prompt.GetComponent<Image>().color = positive ? PositiveColor : NegativeColor;
        Fill.fillAmount = 0;
        Prompt.gameObject.SetActive(true);
    }

    public void ClearTarget(InteractionTarget target)
    {
        if (Target != target)
            return;
        StopAllCoroutines();
        Target = null;
        Prompt.gameObject.SetActive(false);
    }

    void StartFill()
    {
        if (Target == null)
            return;
        StopAllCoroutines();
        StartCoroutine(Filling(Target));
    }

    /// <summary>
    /// The target may clear or replace the prompt from its Interact, so the fill is reset first.
    /// </summary>
    IEnumerator Filling(InteractionTarget target)
    {
        for (float time = 0; time < TimeToFill; time += Time.deltaTime)
        {
            Fill.fillAmount = time / TimeToFill;
            yield return null;
        }
        Fill.fillAmount = 0;
        target.Interact();
    }
}
