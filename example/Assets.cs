using System;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The assets the game loads: weapon and effect prefabs, the audio mixer, blank sounds and art, the zombies.
/// </summary>
public static class Assets
{
    /// <summary>
    /// Effects the game asks for by name: the surfaces of the zombie parts and of the level, and the explosion.
    /// </summary>
    static readonly string[] EffectNames = { "Blood", "BurnSparks", "HeadExplode", "LimbOff", "LimbBurst", "BodyBurst", "Explosion" };

    static readonly string[] SoundNames = { "Medkit_use", "Bell", "Dialogue", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };

    public static void AddAll()
    {
        foreach (IAPid sku in Enum.GetValues(typeof(IAPid)))
        {
            if (sku != IAPid.defaultOperation && !sku.ToString().StartsWith("currency_"))
            {
                AddWeapon(sku);
            }
        }
        foreach (string effect in EffectNames)
        {
            Resources.CreateAsset("Effects/" + effect);
        }

        var mixer = new AudioMixer("Master", new[] { "Master", "Music", "Effects" }, "Music", "Sounds");
        Resources.AddAsset("Audio/Mixer", mixer);
        foreach (AudioMixerGroup group in mixer.FindMatchingGroups(""))
        {
            Resources.AddAsset("Audio/" + group.name, group);
        }
        foreach (string sound in SoundNames)
        {
            NewClip(sound);
        }
        ZombiePrefabs.AddAll();
    }

    /// <summary>
    /// A prefab named by the SKU; its figures come from its row of WeaponsData when it wakes.
    /// </summary>
    static void AddWeapon(IAPid sku)
    {
        GameObject go = Resources.CreateAsset("Weapons/" + sku);
        Weapon weapon;
        if (sku == IAPid.defaultMedkit)
        {
            weapon = go.AddComponent<Weapon_Medkit>();
            weapon.CollectableClipID = Weapon.AmmoType.Medkit;
        }
        else if (sku == IAPid.defaultFlashlight)
        {
            weapon = go.AddComponent<Weapon_Flashlight>();
            weapon.CollectableClipID = Weapon.AmmoType.Battery;
        }
        else
        {
            weapon = go.AddComponent<Weapon>();
        }
        weapon.GoogleIAPKey = sku;
        weapon.WeaponShopIcon = NewSprite(sku.ToString());
        // Its box gives the shop its size; it is off, so that shots from the camera pass the weapon in hand.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(0.1f, 0.2f, 0.6f);
        box.enabled = false;
    }

    /// <summary>
    /// The blank sound of that name, found by name when the game plays it.
    /// </summary>
    public static AudioClip NewClip(string name)
    {
        return Named("Sounds/" + name, () => AudioClip.Create(name, 44100, 1, 44100, false));
    }

    public static Sprite NewSprite(string name)
    {
        return Named("Sprites/" + name, () => new Sprite());
    }

    public static SVGAsset NewSVG(string name)
    {
        return Named("SVG/" + name, () => ScriptableObject.CreateInstance<SVGAsset>());
    }

    public static TMP_FontAsset NewFont(string name)
    {
        return Named("Fonts/" + name, () => ScriptableObject.CreateInstance<TMP_FontAsset>());
    }

    static T Named<T>(string path, Func<T> create) where T : UnityEngine.Object
    {
        T asset = Resources.Load<T>(path);
        if (asset == null)
        {
            asset = create();
            Resources.AddAsset(path, asset);
        }
        return asset;
    }
}
