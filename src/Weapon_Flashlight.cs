/*
 * The player's flashlight, kept as a weapon so that batteries are its ammo. Batteries sit in the
 * clip; each lasts BatteryTime seconds of light, and the light goes out when the last one is spent.
 * With the collectable type None the light never drains. Firing switches it on or off.
 */
using System.Collections;
using UnityEngine;

public class Weapon_Flashlight : Weapon
{
    public Light Lamp;
    public float BatteryTime = 60f;

    private bool isOn;

    protected override void Init()
    {
        Lamp = Lamp ?? GetComponentInChildren<Light>(true) ?? gameObject.AddComponent<Light>();
        Lamp.enabled = isOn;
    }

    public void FlashlightOn()
    {
        isOn = Clip > 0 || CollectableClipID == AmmoType.None;
        Lamp.enabled = isOn;
        StopAllCoroutines();
        if (isOn && isActiveAndEnabled)
            StartCoroutine(Drain());
    }

    void FlashlightOff()
    {
        isOn = false;
        Lamp.enabled = false;
        StopAllCoroutines();
    }

    IEnumerator Drain()
    {
        while (CollectableClipID == AmmoType.None || Clip > 0)
        {
            yield return new WaitForSeconds(BatteryTime);
            if (CollectableClipID != AmmoType.None)
                Clip--;
        }
        FlashlightOff();
    }

    protected override void Fire()
    {
        if (isOn)
            FlashlightOff();
        else
            FlashlightOn();
    }

    /// <summary>
    /// A collected battery goes straight into the clip.
    /// </summary>
    protected override void OnAmmoCollected()
    {
        Clip += Ammo;
        Ammo = 0;
    }
}
