/*
 * Checks that localization follows the device language read from the environment, falling back to
 * English. WithLanguage sets LANG, clears LC_ALL, runs the function and then restores both values.
 */
using System;
using TMPro;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    static string WithLanguage(string lang, Func<string> f)
    {
        string old = Environment.GetEnvironmentVariable("LANG");
        string oldAll = Environment.GetEnvironmentVariable("LC_ALL");
        // LC_ALL takes precedence over LANG in the usual locale lookup, so it is cleared for LANG
        // to take effect.
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", lang);
        try { return f(); }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", old);
            Environment.SetEnvironmentVariable("LC_ALL", oldAll);
        }
    }

    [Fact]
    public void M8_LocalizeFollowsTheDeviceLanguageWithEnglishFallback()
    {
        Game.Menu();
        var l = Singleton<LocalizationManager>.GetInstance();
        Assert.Equal("Play", WithLanguage("en_US.UTF-8", () => l.Localize("<Play>")));
        Assert.Equal("Играть", WithLanguage("ru_RU.UTF-8", () => l.Localize("<Play>")));
        Assert.Equal("Play", WithLanguage("de_DE.UTF-8", () => l.Localize("<Play>")));
        // An unknown key comes back with its angle brackets turned into spaces, and an empty key
        // gives an empty string.
        Assert.Equal(" NoSuchKey ", l.Localize("<NoSuchKey>"));
        Assert.Equal(string.Empty, l.Localize(""));
    }

    [Fact]
    public void M8_LocalizeUITextTranslatesItsLabelOnAwake()
    {
        Game.Menu();
        string text = WithLanguage("ru_RU.UTF-8", () =>
        {
            var go = new GameObject("Label");
            go.AddComponent<TextMeshProUGUI>().text = "<Shop>";
            // Unity defers Awake on an inactive object until it is activated. So LocalizeUIText
            // runs only at SetActive(true), after the text is set and while Russian is in effect.
            go.SetActive(false);
            go.AddComponent<LocalizeUIText>();
            go.SetActive(true);
            return go.GetComponent<TextMeshProUGUI>().text;
        });
        Assert.Equal("Магазин", text);
    }
}
