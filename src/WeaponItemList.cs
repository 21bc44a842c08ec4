/*
 * Defines a serializable weapon record and a ScriptableObject asset that holds a list of them for
 * editing in the Inspector. Each record holds ballistic and magazine stats, a weapon class and an
 * IAPid purchase SKU.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class WeaponItem
{
    public string Name;
    public string Country;
    public float Caliber;
    public float ProjectileWeight;
    public float Range;
    public float BaseDamage;
    public Weapon.WeaponClassType Type;
    public int RPM;
    public int ClipSize;
    public int ClipCount;
    public float ReloadTime;
    public float Weight;
    public IAPid SKU;
    public string Description;
}

[CreateAssetMenu]
public class WeaponItemList : ScriptableObject
{
    public List<WeaponItem> WeaponList;
}
