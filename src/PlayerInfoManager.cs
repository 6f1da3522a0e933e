/*
 * Loads the list of PlayerInfo records from the PlayerInfoConfig config through FileUtil in Awake
 * and exposes it through a static instance. GetPlayerInfoByID selects a record by list index and,
 * as a side effect, rebuilds three shared caches for it: the property list, plus the comma-split
 * growth and coin-cost texts keyed by propertyName. Each lookup replaces the previous record's
 * caches. PlayerInfo keeps equip, unlock and level state in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInfoManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so PlayerControl.Init depends on this Awake having run; a later instance
    /// replaces an earlier one.
    /// </summary>
    public static PlayerInfoManager instance;

    static string configName = "PlayerInfoConfig";

    private List<PlayerInfo> infoList = new List<PlayerInfo>();

    private List<PlayerPropertity> propList = new List<PlayerPropertity>();

    private Dictionary<string, string[]> propertyUpInfo = new Dictionary<string, string[]>();

    private Dictionary<string, string[]> propertyNeedCoin = new Dictionary<string, string[]>();

    private void Awake()
    {
        instance = this;
        LoadConfig();
    }

    /// <summary>
    /// Writes list as XML into Resources/data under Application.dataPath, named after configName.
    /// </summary>
    private void CreateConfig()
    {
        List<PlayerInfo> list = new List<PlayerInfo>();
        PlayerPropertity p = new PlayerPropertity();
        p.baseNeedCoin = 10;
        p.baseValue = 10;
        p.needCoinGrow = "10,0.5,20,0.8";
        p.ProGrow = "10,0.8,20,1.2";
        p.propertyName = "攻击";
        FileUtil.writeConfigToPath<List<PlayerInfo>>(Application.dataPath + "/Resources/data/" + configName + ".xml", list);
    }

    private void LoadConfig()
    {
        FileUtil.loadConfig<List<PlayerInfo>>(configName, ref infoList);
    }

    public List<PlayerInfo> GetPlayerInfoList()
    {
        return infoList;
    }

    /// <summary>
    /// _id is compared with the list index, not PlayerID: id 2 returns the third entry. An id
    /// outside the list, or an empty list, returns null and leaves the caches untouched.
    /// </summary>
    public PlayerInfo GetPlayerInfoByID(int _id)
    {
        if (infoList != null && infoList.Count > 0)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                if (_id == i)
                {
                    AddPlayerPropertyList(infoList[i]);
                    AddPropertyUpInfo(infoList[i]);
                    AddPropertyNeedCoinInfo(infoList[i]);
                    return infoList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Clears and refills the shared propList with Attack, MoveSpeed, AttackInterval and CritRatio
    /// in that order; a null player leaves the previous contents.
    /// </summary>
    public void AddPlayerPropertyList(PlayerInfo _playerInfo)
    {
        if (_playerInfo != null)
        {
            propList.Clear();
            propList.Add(_playerInfo.Attack);
            propList.Add(_playerInfo.MoveSpeed);
            propList.Add(_playerInfo.AttackInterval);
            propList.Add(_playerInfo.CritRatio);
        }
    }

    /// <summary>
    /// Returns the shared list itself, so a later call for another player changes what earlier
    /// callers hold.
    /// </summary>
    public List<PlayerPropertity> GetPlayerPropertyList(PlayerInfo _player)
    {
        AddPlayerPropertyList(_player);
        if (_player != null && propList != null && propList.Count > 0)
        {
            return propList;
        }
        return null;
    }

    /// <summary>
    /// Keyed by propertyName; Dictionary.Add throws if two of the four properties share a name.
    /// </summary>
    private void AddPropertyUpInfo(PlayerInfo _playerInfo)
    {
        if (propertyUpInfo != null)
        {
            propertyUpInfo.Clear();
            propertyUpInfo.Add(_playerInfo.Attack.propertyName, AnaliseText(_playerInfo.Attack.ProGrow));
            propertyUpInfo.Add(_playerInfo.MoveSpeed.propertyName, AnaliseText(_playerInfo.MoveSpeed.ProGrow));
            propertyUpInfo.Add(_playerInfo.AttackInterval.propertyName, AnaliseText(_playerInfo.AttackInterval.ProGrow));
            propertyUpInfo.Add(_playerInfo.CritRatio.propertyName, AnaliseText(_playerInfo.CritRatio.ProGrow));
        }
    }
    /// <summary>
    /// The loop only guards against an empty dictionary; the key lookup inside decides the result,
    /// which is null when the key is absent.
    /// </summary>
    private string[] GetPropertyUpInfo(string _propertyName)
    {
        foreach (KeyValuePair<string, string[]> item in propertyUpInfo)
        {
            if (propertyUpInfo.ContainsKey(_propertyName))
            {
                return propertyUpInfo[_propertyName];
            }
        }
        return null;
    }

    public float GetPropertyValueByCurrentLevel(string _text, int _level, float _baseValue)
    {
        // Delegates to the CalculateValueGrowByCurrentLevel extension on the growth text.
        return _text.CalculateValueGrowByCurrentLevel(_level, _baseValue);
    }

    private void AddPropertyNeedCoinInfo(PlayerInfo _playerInfo)
    {
        if (propertyNeedCoin != null)
        {
            propertyNeedCoin.Clear();
            propertyNeedCoin.Add(_playerInfo.Attack.propertyName, AnaliseText(_playerInfo.Attack.needCoinGrow));
            propertyNeedCoin.Add(_playerInfo.MoveSpeed.propertyName, AnaliseText(_playerInfo.MoveSpeed.needCoinGrow));
            propertyNeedCoin.Add(_playerInfo.AttackInterval.propertyName, AnaliseText(_playerInfo.AttackInterval.needCoinGrow));
            propertyNeedCoin.Add(_playerInfo.CritRatio.propertyName, AnaliseText(_playerInfo.CritRatio.needCoinGrow));
        }
    }
    private string[] GetPropertyNeedCoinInfo(string _propertyName)
    {
        foreach (KeyValuePair<string, string[]> item in propertyNeedCoin)
        {
            if (propertyNeedCoin.ContainsKey(_propertyName))
            {
                return propertyNeedCoin[_propertyName];
            }
        }
        return null;
    }

    private string[] AnaliseText(string _text)
    {
        // "10,0.8,20,1.2" splits into four strings; an empty string gives one empty entry.
        return _text.Split(',');
    }

}

/// <summary>
/// Serializable record for one player as stored in the config; its PlayerPrefs-backed properties
/// persist per player.
/// </summary>
[System.Serializable]
public class PlayerInfo
{
    public int PlayerID;
    public double PlayerPrice;
    public string PlayerIconName;
    public string PlayerName;
    public string SpinEffectName;
    public string ModelID;

    public PlayerPropertity Attack;
    public PlayerPropertity MoveSpeed;
    public PlayerPropertity SpinSpeed;
    public PlayerPropertity Restance;
    public PlayerPropertity DamageRadius;
    public PlayerPropertity AttackInterval;
    public PlayerPropertity CritRatio;

    public PlayerInfo()
    {

    }

    public PlayerInfo(int _id, double _price, string _icon, string _name, string _effectName, PlayerPropertity _attack,
                        PlayerPropertity _moveSpeed, PlayerPropertity _spinSpeed, PlayerPropertity _restance, PlayerPropertity _damageRadius,
                        PlayerPropertity _attackInterval, PlayerPropertity _crit)
    {
        PlayerID = _id;
        PlayerPrice = _price;
        PlayerIconName = _icon;
        PlayerName = _name;
        SpinEffectName = _effectName;

        Attack = _attack;
        MoveSpeed = _moveSpeed;
        SpinSpeed = _spinSpeed;
        Restance = _restance;
        DamageRadius = _damageRadius;
        AttackInterval = _attackInterval;
        CritRatio = _crit;
    }

    public bool IsEquiped
    {
        // The key is PlayerName followed by PlayerID, e.g. name A with id 3 gives A3. IsUnlock
        // uses the reverse order, 3A, so the two flags use separate keys. Both read false when
        // never set.
        get { return PlayerPrefs.GetInt(PlayerName + PlayerID, 0) == 1 ? true : false; }
        set { PlayerPrefs.SetInt(PlayerName + PlayerID, value ? 1 : 0); }
    }

    public bool IsUnlock
    {
        get { return PlayerPrefs.GetInt(PlayerID + PlayerName, 0) == 1 ? true : false; }
        set { PlayerPrefs.SetInt(PlayerID + PlayerName, value ? 1 : 0); }
    }

    /// <summary>
    /// Splits on '|' and ',' dropping empties, then parses the second-to-last token:
    /// "10,0.8,20,1.2" gives 20. Fewer than two tokens returns 0, and a non-integer token makes
    /// int.Parse throw.
    /// </summary>
    public int GetAttrMaxLevel(string _properText)
    {
        string[] info = _properText.Split(
            new[] { '|', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (info != null && info.Length > 1)
        {
            return int.Parse(info[info.Length - 2]);
        }
        return 0;
    }

    public int GetPropertyCurrentLevel(PlayerPropertity _property)
    {
        // The key is PlayerID followed by propertyName; an unset level reads as 1.
        return PlayerPrefs.GetInt(PlayerID + _property.propertyName, 1);
    }

    public void SetPropertyCurrentLevel(PlayerPropertity _property, int _level)
    {
        PlayerPrefs.SetInt(PlayerID + _property.propertyName, _level);
    }
}

/// <summary>
/// One upgradeable stat: baseValue grows by the ProGrow text, and baseNeedCoin by the needCoinGrow
/// text.
/// </summary>
[System.Serializable]
public class PlayerPropertity
{
    public string iconName;

    public string propertyName;

    public float baseValue;

    public string ProGrow;

    public float baseNeedCoin;

    public string needCoinGrow;

    public int needMaxLevel;
}
