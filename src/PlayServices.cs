/*
 * Controls a full-screen loading overlay taken from a scene object named "Loader". It has two
 * modes: a dimmed panel with a message, or an opaque panel with a progress slider and tips.
 * Showing it starts a 20-second timeout that hides it again. HideLoader stops that timeout and
 * also removes the separate loader built by RuntimeUIManager.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using JetBrains.Annotations;
using GooglePlayGames.BasicApi;

public class PlayServices : Singleton<PlayServices>
{
	private const string D = "PlayServices ";
	private GameObject _loader;
	private TextMeshProUGUI _message;
	private Slider _slider;
	private GameObject _tip;

	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		// Without a "Loader" object the fields stay null. ShowLoader and HideLoader call Init
		// again whenever the panel is missing, so an overlay that appears later is still picked
		// up.
		var loaderparent = GameObject.Find("Loader");
		if (loaderparent == null)
			return;
		_loader = loaderparent.transform.GetChild(0).gameObject;
		_message = _loader.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
		_slider = _loader.transform.FindChild("Slider").GetComponent<Slider>();
		_tip = _loader.transform.FindChild("Tips").gameObject;
	}

	public void ShowLoader(string creator)
    {
        Debug.Log("Loader - " + creator);
		// This overload only delegates to RuntimeUIManager under this object's name with empty
		// text; it neither touches the scene overlay nor starts a timeout.
		Singleton<RuntimeUIManager>.GetInstance().BuildLoader(gameObject.name, string.Empty);
    }

    public void ShowLoader(float slidervalue)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Show loader");
        // Any non-zero value selects progress mode. A value of 0.5 gives an opaque panel with the
        // slider at 0.5 and the tips shown. A value of 0 gives a 75% black panel that shows the
        // message.
        var state = Mathf.Abs(slidervalue) > Mathf.Epsilon;
        if (_loader == null)
        {
            Init();
        }
        if (_loader != null)
        {
            _message.gameObject.SetActive(!state);
            _loader.SetActive(true);
            _loader.GetComponent<Image>().color = state ? new Color(0, 0, 0, 1) : new Color(0, 0, 0, 0.75f);
        }
        if (_slider != null)
        {
            _slider.gameObject.SetActive(state);
            _slider.value = slidervalue;
        }
        if (_tip != null)
        {
            if (_tip.activeSelf != state)
            {
                _tip.SetActive(state);
            }
        }
        // Every call starts another timeout; the StopAllCoroutines call in HideLoader ends all of
        // them together.
        StartCoroutine(LoaderTimeout());
    }

    public void HideLoader()
    {
        Singleton<RuntimeUIManager>.GetInstance().DestroyLoader(gameObject.name);
        Singleton<Dispather>.GetInstance().Logger.WriteLog(D, "Hide Loader");
        StopAllCoroutines();
        if (_loader == null)
        {
            Init();
        }
        if (_loader != null)
        {
            _loader.SetActive(false);
        }
    }

    private IEnumerator LoaderTimeout()
    {
        yield return new WaitForSeconds(20);
        Singleton<Dispather>.GetInstance().Logger.WriteLog(D, "Loader Timeout");
        HideLoader();
    }
}
