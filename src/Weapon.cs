/*
 * A firearm (also the base of the medkit and the flashlight). Its figures come from its row of
 * Resources/WeaponsData.csv, found by GoogleIAPKey, with the attachments and sights the row
 * allows and the player's saved choices of them. Shoot is the one call that fires: a round from
 * the clip, a ray from the camera that hits zombie parts; a weapon without a clip spends its ammo
 * (a clipless projectile is a grenade, thrown to explode a moment later). Reloading fills the clip
 * from Ammo; a weapon whose CollectableClipID is None reloads for free, so it never runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public enum WeaponClassType
    {
        AssaultRifle,
        Shotgun,
        Mashinegun,
        SMG,
        Pistol,
        SniperRifle,
        Melee,
        Projectile,
        Attachment,
        LightWeapon
    }

    public enum AttachmentType
    {
        Silencer,
        Laser,
        GrenadeLauncher
    }

    /// <summary>
    /// The names after "scope_" match the scope SKUs. Iron is first, so an unsaved sight is iron.
    /// </summary>
    public enum SightType
    {
        iron,
        dot,
        cp70301,
        pdp2st,
        acog,
        none
    }

    /// <summary>
    /// The numbers are the ones the level scripts pass to Agent_Human.CollectAmmo.
    /// </summary>
    public enum AmmoType
    {
        Battery = -2,
        Medkit = -1,
        None = 0,
        Heavy = 1,
        Pistol = 2,
        Grenade = 9
    }

    public enum _Slot
    {
        LightWeapon,
        HeavyWeapon,
        None
    }

    [Serializable]
    public class Attachment
    {
        public AttachmentType Type;
        public bool isOn;
    }

    [Serializable]
    public class Sight
    {
        public SightType Type;
    }

    public IAPid GoogleIAPKey;
    public Sprite WeaponShopIcon;
    public AmmoType CollectableClipID;

    public string WeaponName;
    public WeaponClassType WeaponClass;
    public float Caliber;
    public float Range = 100f;
    public int BaseDamage;
    public float FireRate = 60f;
    public float ClipSize;
    public float MaxClips;
    public float ReloadTime;
    public float Weight;
    public float Spread;
    public _Slot Slot;

    public List<Attachment> Attachments = new List<Attachment>();
    public List<Sight> Sights = new List<Sight>();
    public SightType CurrentSight;

    public Action onAmmoChanged;

    private const float GrenadeRadius = 4f;
    private const float GrenadeDelay = 1.5f;
    private const float ThrowDistance = 15f;

    private static List<string> Header;
    private static List<string[]> Rows;

    private int _Clip;
    private int _Ammo;
    private float NextFire;
    private bool Reloading;

    public int Clip
    {
        get { return _Clip; }
        set
        {
            _Clip = value;
            if (onAmmoChanged != null)
                onAmmoChanged();
        }
    }

    public virtual int Ammo
    {
        get { return _Ammo; }
        set
        {
            _Ammo = value;
            // Grenades are kept between levels.
            if (CollectableClipID == AmmoType.Grenade)
            {
                PlayerBinaryDataManager.WeaponsData.Grenades = value;
                PlayerBinaryDataManager.SaveBinaryPrefs();
            }

            if (onAmmoChanged != null)
                onAmmoChanged();
        }
    }

    private void Awake()
    {
        Init();
    }

    private void OnDisable()
    {
        // A reload stops with its object, so it must not stay under way.
        Reloading = false;
    }

    protected virtual void Init()
    {
        LoadCSVData();
        LoadExtra();
        CalculateWeaponParameters();
        SetSlot();

        switch (WeaponClass)
        {
            case WeaponClassType.Pistol:
            case WeaponClassType.SMG:
                CollectableClipID = AmmoType.Pistol;
                break;
            case WeaponClassType.Melee:
                CollectableClipID = AmmoType.None;
                break;
            case WeaponClassType.Projectile:
                CollectableClipID = ClipSize > 0 ? AmmoType.Heavy : AmmoType.Grenade;
                break;
            default:
                CollectableClipID = AmmoType.Heavy;
                break;
        }

        Clip = (int)ClipSize;
        Ammo = CollectableClipID == AmmoType.Grenade ? PlayerBinaryDataManager.WeaponsData.Grenades : (int)(ClipSize * MaxClips);
    }

    #region Data

    private static void ReadCSV()
    {
        if (Rows != null)
            return;

        string[] lines = Resources.Load<TextAsset>("WeaponsData").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Header = new List<string>(lines[0].Split(','));
        Rows = new List<string[]>();
        for (int i = 1; i < lines.Length; i++)
            Rows.Add(lines[i].Split(','));
    }

    private static string Cell(string[] row, string column)
    {
        return row[Header.IndexOf(column)].Trim();
    }

    private static float Number(string[] row, string column)
    {
        return float.Parse(Cell(row, column), CultureInfo.InvariantCulture);
    }

    private static string[] Names(string[] row, string column)
    {
        return Cell(row, column).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
    }

    private string[] FindRow()
    {
        ReadCSV();
        return Rows.Find(row => Cell(row, "SKU") == GoogleIAPKey.ToString());
    }

    /// <summary>
    /// Reads the weapon's figures from its row; without a row they stay as they are.
    /// </summary>
    public virtual void LoadCSVData()
    {
        string[] row = FindRow();
        if (row == null)
            return;

        WeaponName = Cell(row, "Name");
        WeaponClass = (WeaponClassType)Enum.Parse(typeof(WeaponClassType), Cell(row, "Type"));
        Caliber = Number(row, "Caliber");
        Range = Number(row, "Range");
        BaseDamage = (int)Number(row, "BaseDamage");
        FireRate = Number(row, "RPM");
        ClipSize = Number(row, "ClipSize");
        MaxClips = Number(row, "ClipCount");
        ReloadTime = Number(row, "ReloadTime");
        Weight = Number(row, "Weight");
    }

    /// <summary>
    /// Reads the attachments and sights the weapon takes, turns on the bought attachments the
    /// player chose and the chosen sight, and shows their parts (children named after the type).
    /// </summary>
    public virtual void LoadExtra()
    {
        Attachments.Clear();
        Sights.Clear();
        string[] row = FindRow();
        if (row == null)
            return;

        string sku = GoogleIAPKey.ToString();
        foreach (string name in Names(row, "Attachments"))
        {
            Attachment attachment = new Attachment();
            attachment.Type = (AttachmentType)Enum.Parse(typeof(AttachmentType), name);
            switch (attachment.Type)
            {
                case AttachmentType.Silencer:
                    attachment.isOn = PlayerBinaryDataManager.WeaponsData.GetSilencer(sku) && Owned(IAPid.attachment_silencer);
                    break;
                case AttachmentType.Laser:
                    attachment.isOn = PlayerBinaryDataManager.WeaponsData.GetLaser(sku) && Owned(IAPid.attachment_laser_pointer);
                    break;
                case AttachmentType.GrenadeLauncher:
                    attachment.isOn = PlayerBinaryDataManager.WeaponsData.GetGrenadeLaucher(sku) && Owned(IAPid.attachment_grenade_launcher);
                    break;
            }
            Attachments.Add(attachment);
            ShowPart(name, attachment.isOn);
        }

        foreach (string name in Names(row, "Sights"))
        {
            Sight sight = new Sight();
            sight.Type = (SightType)Enum.Parse(typeof(SightType), name);
            Sights.Add(sight);
        }

        int saved = PlayerBinaryDataManager.WeaponsData.GetSight(sku);
        CurrentSight = Sights.Exists(s => (int)s.Type == saved) ? (SightType)saved : Sights.Count > 0 ? Sights[0].Type : SightType.none;
        foreach (Sight sight in Sights)
            ShowPart(sight.Type.ToString(), sight.Type == CurrentSight);
    }

    private static bool Owned(IAPid sku)
    {
        return Singleton<Dispather>.GetInstance().Shop.CheckIAP(sku.ToString());
    }

    private void ShowPart(string name, bool isOn)
    {
        Transform part = transform.Find(name);
        if (part != null)
            part.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// Spread grows with the caliber and the rate of fire and falls with the weight; shotguns
    /// scatter, a laser and a better sight tighten it.
    /// </summary>
    public virtual void CalculateWeaponParameters()
    {
        Spread = Weight > 0 ? Caliber / Weight * (FireRate / 1000f + 0.2f) * 0.5f : 0f;

        switch (WeaponClass)
        {
            case WeaponClassType.Shotgun:
                Spread *= 4f;
                break;
            case WeaponClassType.Melee:
            case WeaponClassType.Projectile:
                Spread = 0f;
                break;
        }

        if (Attachments.Exists(a => a.Type == AttachmentType.Laser && a.isOn))
            Spread *= 0.8f;

        switch (CurrentSight)
        {
            case SightType.dot: Spread *= 0.9f; break;
            case SightType.cp70301: Spread *= 0.8f; break;
            case SightType.pdp2st: Spread *= 0.7f; break;
            case SightType.acog: Spread *= 0.6f; break;
        }
    }

    /// <summary>
    /// Pistols, SMGs and melee weapons go in the light slot, attachments in none, the rest in the
    /// heavy one.
    /// </summary>
    public virtual void SetSlot()
    {
        switch (WeaponClass)
        {
            case WeaponClassType.Pistol:
            case WeaponClassType.SMG:
            case WeaponClassType.Melee:
            case WeaponClassType.LightWeapon:
                Slot = _Slot.LightWeapon;
                break;
            case WeaponClassType.Attachment:
                Slot = _Slot.None;
                break;
            default:
                Slot = _Slot.HeavyWeapon;
                break;
        }
    }

    #endregion

    #region Use

    /// <summary>
    /// Fires once, at most at the rate of fire and not while reloading.
    /// </summary>
    public void Shoot()
    {
        if (Reloading || Time.time < NextFire)
            return;
        NextFire = Time.time + 60f / FireRate;
        Fire();
    }

    protected virtual void Fire()
    {
        if (Clip > 0 || ClipSize <= 0 && (Ammo > 0 || CollectableClipID == AmmoType.None))
            FireNow();
        else
            ReloadIfEmpty();
    }

    protected virtual void FireNow()
    {
        if (WeaponClass == WeaponClassType.Projectile && ClipSize <= 0)
            Throw();
        else
            Shot();

        AnimateStatAmmo();
        EndFire();
    }

    private void Shot()
    {
        if (ClipSize > 0)
            Clip--;
        else if (CollectableClipID != AmmoType.None)
            Ammo--;
        Singleton<StatisticsManager>.GetInstance().Shots++;

        Transform eye = Camera.main.transform;
        RaycastHit hit;
        if (!Physics.Raycast(new Ray(eye.position, eye.forward), out hit, Range) || hit.collider == null)
            return;

        Singleton<EffectManager>.GetInstance().InstantiateEffect(hit.collider.sharedMaterial, hit.point, hit.normal, null);

        Zombie_Damager damager = hit.collider.GetComponent<Zombie_Damager>();
        if (damager != null)
        {
            Singleton<StatisticsManager>.GetInstance().Hits++;
            damager.Hit(BaseDamage);
        }
    }

    private void Throw()
    {
        if (CollectableClipID != AmmoType.None)
            Ammo--;

        Transform eye = Camera.main.transform;
        RaycastHit hit;
        Vector3 point = Physics.Raycast(new Ray(eye.position, eye.forward), out hit, ThrowDistance) ? hit.point : eye.position + eye.forward * ThrowDistance;
        // The effect manager outlives the grenade's object, which may be hidden by then.
        Singleton<EffectManager>.GetInstance().StartCoroutine(Explode(point));
    }

    private IEnumerator Explode(Vector3 point)
    {
        yield return new WaitForSeconds(GrenadeDelay);
        Singleton<EffectManager>.GetInstance().InstantiateEffect("Explosion", point, Vector3.up, null);
        foreach (Zombie_Damager damager in FindObjectsOfType<Zombie_Damager>())
            if (Vector3.Distance(damager.transform.position, point) < GrenadeRadius)
                damager.Explosion(point);
    }

    protected virtual void AnimateStatAmmo()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
            animator.SetTrigger("Fire");

        PlayerBinaryDataManager.UpdateUI.Invoke();
    }

    protected virtual void EndFire()
    {
        ReloadIfEmpty();
    }

    /// <summary>
    /// Fills the clip from Ammo after ReloadTime; free when the ammo type is None.
    /// </summary>
    private void Reload()
    {
        int count = (int)ClipSize - Clip;
        if (CollectableClipID != AmmoType.None)
            count = Mathf.Min(count, Ammo);
        if (Reloading || count <= 0)
            return;
        StartCoroutine(ReloadNow(count, CollectableClipID == AmmoType.None ? 0 : count));
    }

    private IEnumerator ReloadNow(int count, int AmmoDecrement)
    {
        Reloading = true;
        ReloadAnimation();
        yield return new WaitForSeconds(ReloadTime);
        LoadAmmoIntoClip(count, AmmoDecrement);
        Reloading = false;
    }

    protected virtual void ReloadAnimation()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
            animator.SetTrigger("Reload");
    }

    protected virtual void LoadAmmoIntoClip(int count, int AmmoDecrement)
    {
        Clip += count;
        Ammo -= AmmoDecrement;
    }

    protected virtual void ReloadIfEmpty()
    {
        if (Clip <= 0)
            Reload();
    }

    /// <summary>
    /// One pickup: a clip's worth, or one for a weapon without a clip.
    /// </summary>
    public void CollectAmmo()
    {
        Ammo += ClipSize > 0 ? (int)ClipSize : 1;
        OnAmmoCollected();
    }

    protected virtual void OnAmmoCollected()
    {
        PlayerBinaryDataManager.UpdateUI.Invoke();
        ReloadIfEmpty();
    }

    #endregion
}
