/*
 * Offline shop that keeps the coin balance and owned items as a list of operation records, saved
 * as JSON in PlayerPrefs. Every read path reloads the list from storage first, and every change
 * appends an Operation and writes the whole list back. Each record carries an MD5 of its own
 * fields, and a record that fails the check counts neither as owned nor as coins. If the summed
 * coins disagree with the last record's stored result, the balance reads as 0. Coins come from
 * level-end rewards and a daily reward and are spent on items at fixed prices.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SceneManagement;

public class OfflineShop : SingletonShop<OfflineShop>
{
    /// <summary>
    /// One ledger entry: the item it concerns, the coin change, and the balance expected after the
    /// change.
    /// </summary>
    [Serializable]
    public class Operation
    {
        public long timestamp;
        public IAPid id;
        public long balanceDelta;
        public long balanceResult;
        public string hash;
        public bool isTry;

        /// <summary>
        /// Json.NET builds instances through this constructor, matching its parameters to the field
        /// names, and then writes the stored timestamp, hash and isTry over the values computed
        /// here. The hash input is the decimal sum of delta, result and ticks followed by the enum
        /// name. Example: delta −6480 with result 3520 hashes the text of (−2960 + ticks) followed
        /// by weapon_ar_ak47. A zero delta marks the entry as a trial.
        /// </summary>
        public Operation(IAPid id, long balanceDelta, long balanceResult)
        {
            this.id = id;
            this.balanceDelta = balanceDelta;
            this.balanceResult = balanceResult;
            this.timestamp = DateTime.Now.Ticks;
            this.hash = CalculateMD5Hash((this.balanceDelta + this.balanceResult + this.timestamp).ToString() + this.id);
            this.isTry = balanceDelta == 0;
        }

        /// <summary>
        /// A zero-delta entry is accepted only when it is flagged as a trial. Any other entry
        /// passes only if recomputing the hash from its stored fields reproduces the saved hash, so
        /// a change to the three-number sum or to the id fails the check.
        /// </summary>
        public bool isCorrect
        {
            get
            {
                if (this.balanceDelta == 0 && !isTry)
                {
                    return false;
                }
                else
                {
                    string h = CalculateMD5Hash((balanceDelta + balanceResult + timestamp).ToString() + id);
                    return h == this.hash;
                }
            }
        }

        /// <summary>
        /// Returns the digest as uppercase hex, two characters per byte.
        /// </summary>
        string CalculateMD5Hash(string input)
        {
            MD5 md5 = MD5.Create();
            byte[] inputBytes = Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

    }

    private long balance;

    /// <summary>
    /// ReadData replaces this list on every load, so anything added but not yet stored is lost on
    /// the next read.
    /// </summary>
    List<Operation> Operations = new List<Operation>();

    public override bool Loaded => true;

    public override Action OnShopLoaded { get; set; }
    public override Action Purchased { get; set; }

    /// <summary>
    /// Any SKU whose name contains "default" counts as owned without a record. Otherwise the first
    /// record with that id decides. A trial record passes isCorrect, so a tried weapon reads as
    /// owned until CleanupTrial removes it.
    /// </summary>
    public override bool CheckIAP(string SKU)
    {
        if (SKU.Contains("default")) return true;

        ReadData();
        var op = Operations.Find(query => query.id.ToString() == SKU);
        if (op == null) return false;
        return op.isCorrect;

    }

    /// <summary>
    /// Sums the deltas of every record that passes isCorrect. Example: credits of +500 and +100
    /// with stored results 500 and 600 sum to 600, which matches the last result, so 600 is
    /// returned. Any other last result would make the method return 0. Trial records add nothing
    /// and store the balance at the time they were made, so they keep the check matching. The call
    /// also reloads the list, which the methods below rely on.
    /// </summary>
    public override long GetBalance()
    {
        balance = 0;

        ReadData();

        if (Operations.Count == 0)
        {
            RestorePacks();
        }

        foreach (var op in Operations)
        {
            if (op.isCorrect)
            {
                balance += op.balanceDelta;
            }
        }

        if (Operations.Count > 0 && Operations[Operations.Count - 1].balanceResult != balance)
        {
            return 0;
        }

        return balance;
    }

    public override string GetCoinsPackValue(string SKU)
    {
        return string.Empty;
    }

    public override string GetItemCurrecny(string SKU)
    {
        return string.Empty;
    }

    public override long GetItemPrice(string SKU)
    {
        return GetPrice(SKU);
    }

    /// <summary>
    /// Initialisation only builds the shared catalog; Loaded reports true regardless.
    /// </summary>
    public override void Init()
    {
        LoadShopItems();
    }

    /// <summary>
    /// Deletes every trial record for the SKU and saves. Does nothing while the scene at build
    /// index 0 is active. Enum.Parse throws if the SKU is not an IAPid name.
    /// </summary>
    public void CleanupTrial(string SKU)
    {
        if (SceneManager.GetActiveScene().buildIndex == 0) return;
        Debug.Log("Clean trial for " + SKU);

        ReadData();

        Operations.RemoveAll(query => query.isTry == true && query.id == (IAPid)Enum.Parse(typeof(IAPid), SKU));

        StoreData();
    }

    /// <summary>
    /// Appends a zero-delta record, which the constructor flags as a trial. Its result is the
    /// current balance, so the last-result check in GetBalance still matches.
    /// </summary>
    public void Try(string SKU)
    {
        ReadData();
        Operation op = new Operation((IAPid)Enum.Parse(typeof(IAPid), SKU), 0, GetBalance());
        Operations.Add(op);
        StoreData();

        Dispather.GetInstance().Analytics.Send(AnalyticsEvents.TryWeapon, new AnalyticsData("SKU", SKU));
    }

    /// <summary>
    /// If the balance covers the table price, appends a record of minus the price with the balance
    /// after payment, saves and calls onSuccess; otherwise only onFailed runs. Each GetBalance call
    /// reloads the list, and the new record is added after those reloads, so it lands in the
    /// freshly read list. An SKU missing from the price table costs 0, and the constructor flags
    /// its zero-delta record as a trial.
    /// </summary>
    public override void Purchase(string SKU, Action onSuccess, Action onFailed)
    {
        ReadData();

        if (GetBalance() >= GetItemPrice(SKU))
        {

            Operation op = new Operation((IAPid)Enum.Parse(typeof(IAPid), SKU), -GetItemPrice(SKU), GetBalance() - GetItemPrice(SKU));
            Operations.Add(op);

            StoreData();
            Dispather.GetInstance().Analytics.Send(AnalyticsEvents.Purchase, new AnalyticsData("SKU", SKU), new AnalyticsData("value", GetItemPrice(SKU)));

            if (onSuccess != null) onSuccess();
        }
        else
        {
            if (onFailed != null) onFailed();
        }
    }

    void RestorePacks()
    {
    }

    /// <summary>
    /// A missing key gives an empty string, which deserialises to null, so the list falls back to
    /// empty.
    /// </summary>
    void ReadData()
    {
        string operations = PlayerPrefs.GetString("store", string.Empty);
        Operations = JsonConvert.DeserializeObject<List<Operation>>(operations);

        if (Operations == null) Operations = new List<Operation>();
    }

    /// <summary>
    /// Writes the whole list under the same key and flushes PlayerPrefs, which also persists any
    /// other PlayerPrefs values set since the last save.
    /// </summary>
    void StoreData()
    {
        string operations = JsonConvert.SerializeObject(Operations);
        PlayerPrefs.SetString("store", operations);
        PlayerPrefs.Save();
    }

    #region LevelEnd reward
    public enum LevelEndType
    {
        Complete,
        Interrupt,
        Die
    }

    /// <summary>
    /// Turns the level statistics into a coin amount without crediting it. Example: completing with
    /// 20 shots, 10 hits, 2 kills and 1 headshot gives 2 + 5 + 10 + 5 = 22. Dying scales that by
    /// 0.3 to 6.6, returned as 6, and interrupting scales it by 0.1 to 2.2, returned as 2. A failed
    /// genuineness check returns 0.
    /// </summary>
    public int LevelEnd(LevelEndType endType)
    {
        if (Application.genuineCheckAvailable &&
        !Application.genuine)
        {
            return 0;
            // Cheating!
        }

        float shotReward = 0.1f;
        float hitRaward = 0.5f;
        float killReward = 5f;
        float headshotReward = 5f;
        float legHitRaward = 2f;
        float armHitRaward = 2f;
        float biteRaward = 0f;
        float multiplier = 1f;
        float diePenalty = 0.3f;
        float interruptPenalty = 0.1f;
        float sum = 0;
        float penalty = 1f;


        float Shots = StatisticsManager.GetInstance().Shots;
        float Hits = StatisticsManager.GetInstance().Hits;
        float Kills = StatisticsManager.GetInstance().Kills;
        float HeadShots = StatisticsManager.GetInstance().HeadShots;
        float LegShots = StatisticsManager.GetInstance().LegShots;
        float ArmShots = StatisticsManager.GetInstance().ArmShots;
        float Bites = StatisticsManager.GetInstance().Bites;

        if (endType == LevelEndType.Die)
        {
            penalty = diePenalty;
        }

        if (endType == LevelEndType.Interrupt)
        {
            Bites = 0;
            penalty = interruptPenalty;
        }

        sum += Shots * shotReward;
        sum += Hits * hitRaward;
        sum += Kills * killReward;
        sum += HeadShots * headshotReward;
        sum += LegShots * legHitRaward;
        sum += ArmShots * armHitRaward;
        sum += Bites * biteRaward;
        sum *= multiplier;
        sum *= penalty;

        // The cast truncates toward zero, so any total below 1 returns 0.
        if ((int)sum <= 0) return 0;

        return (int)sum;
    }

    /// <summary>
    /// Non-positive amounts are ignored. GetBalance in the constructor arguments reloads the list
    /// before the append, so the record joins the stored entries and its result equals the new
    /// total.
    /// </summary>
    public void CreditPlayer(int amount)
    {

        if (amount <= 0) return;

        Operation op = new Operation(IAPid.defaultOperation, amount, GetBalance() + amount);
        Operations.Add(op);
        StoreData();

        Dispather.GetInstance().Analytics.Send(AnalyticsEvents.GetCoins, new AnalyticsData("value", amount));
    }

    #endregion

    #region DialyCoins
    enum Prefs
    {
        DialyReward
    };

    /// <summary>
    /// The stored ticks default to 0, so the reward is available when no claim time is saved. It
    /// becomes available again once TimeSpan.Days reaches 1, that is, after at least 24 hours since
    /// the last claim.
    /// </summary>
    public bool isDialyCoinsRewardAlailable
    {
        get
        {
            DateTime lastTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString(Prefs.DialyReward.ToString(), "0")));
            if ((DateTime.Now.Subtract(lastTime)).Days > 0) return true; else return false;
        }
    }

    /// <summary>
    /// Grants 500 coins without checking isDialyCoinsRewardAlailable itself. The claim time is
    /// written to PlayerPrefs first and is flushed together with the new record by StoreData. If
    /// the genuineness check fails, neither is written.
    /// </summary>
    public void GetRewardedCoins()
    {
        int rewardCoins = 500;

        if (Application.genuineCheckAvailable && !Application.genuine)
        {
            return;
        }

        PlayerPrefs.SetString(Prefs.DialyReward.ToString(), DateTime.Now.Ticks.ToString());

        Operation op = new Operation(IAPid.defaultOperation, rewardCoins, GetBalance() + rewardCoins);
        Operations.Add(op);
        StoreData();

        Dispather.GetInstance().Analytics.Send(AnalyticsEvents.GetCoins, new AnalyticsData("value", rewardCoins));
    }

    #endregion

    /// <summary>
    /// Fixed coin price for each item. Any IAPid without a case costs 0, and a name that is not an
    /// IAPid makes Enum.Parse throw.
    /// </summary>
    long GetPrice(string SKU)
    {
        IAPid SKUid = (IAPid)Enum.Parse(typeof(IAPid), SKU);
        switch (SKUid)
        {
            case IAPid.weapon_ar_ak47: return 6480;
            case IAPid.weapon_ar_famasg2: return 7136;
            case IAPid.weapon_ar_gewehr36compact: return 6016;
            case IAPid.weapon_ar_hk417: return 5580;
            case IAPid.weapon_ar_m4a1: return 6216;
            case IAPid.weapon_ar_scarl: return 5384;
            case IAPid.weapon_ar_scarh: return 6040;
            case IAPid.weapon_ar_sg551: return 5804;
            case IAPid.weapon_ar_type89: return 6004;
            case IAPid.weapon_sg_aa12: return 2166;
            case IAPid.weapon_sg_m1014: return 1425;
            case IAPid.weapon_sg_remington870: return 1470;
            case IAPid.weapon_sg_saiga12: return 1740;
            case IAPid.weapon_mg_hk21: return 11920;
            case IAPid.weapon_mg_l86a1: return 7660;
            case IAPid.weapon_mg_m14: return 8160;
            case IAPid.weapon_mg_mg4: return 9860;
            case IAPid.weapon_mg_rpk: return 9820;
            case IAPid.weapon_mg_m249: return 15920;
            case IAPid.weapon_smg_krisssuperv: return 7005;
            case IAPid.weapon_smg_mp5: return 4620;
            case IAPid.weapon_smg_p90: return 4260;
            case IAPid.weapon_smg_ump45: return 4170;
            case IAPid.weapon_smg_skorpion: return 7560;
            case IAPid.weapon_smg_mp7: return 4170;
            case IAPid.weapon_p_cz75: return 710;
            case IAPid.weapon_p_deserteagle: return 995;
            case IAPid.weapon_p_k5: return 685;
            case IAPid.weapon_p_beretta92: return 714;
            case IAPid.weapon_p_beretta92d: return 1428;
            case IAPid.weapon_p_m1911: return 810;
            case IAPid.weapon_p_makarovpistol: return 565;
            case IAPid.weapon_sr_l96a1: return 12523;
            case IAPid.weapon_sr_cz700: return 4262;
            case IAPid.weapon_sr_sr25: return 4294;
            case IAPid.weapon_ex_axe: return 2020;
            case IAPid.weapon_chainsaw: return 4800;
            case IAPid.weapon_ex_crossbow: return 3405;
            case IAPid.weapon_ex_bow: return 3270;
            case IAPid.attachment_silencer: return 1250;
            case IAPid.attachment_grenade_launcher: return 1720;
            case IAPid.attachment_laser_pointer: return 572;
            case IAPid.scope_cp70301: return 1320;
            case IAPid.scope_pdp2st: return 2110;
            case IAPid.scope_acog: return 2840;
        }
        return 0;
    }
}
