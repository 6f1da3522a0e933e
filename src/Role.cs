/*
 * Loads the playable characters from the RoleConfig XML when a RoleManager wakes, and hands them
 * out by list position. Each Role stores its stats as comma-separated text with one value per
 * level. Its unlock flag and current level live in PlayerPrefs under keys built from its ID. The
 * stat getters therefore return the value for the saved level.
 */
using UnityEngine;

using System.Collections.Generic;
public class RoleManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it stays null until a RoleManager has woken, and the last one to wake
    /// replaces it.
    /// </summary>
    public static RoleManager instance;

    private static string roleConfig = "RoleConfig";

    private List<Role> roleList = new List<Role>();

    void Awake()
    {
        instance = this;
        LoadRole();
    }

    private void LoadRole()
    {
        FileUtil.loadConfig<List<Role>>(roleConfig,ref roleList);
    }
    /// <summary>
    /// Writes a one-role sample list as XML to Application.dataPath/Resources/data, with the file
    /// named after roleConfig.
    /// </summary>
    private void CreateConfig()
    {
        List<Role> tempRoleList = new List<Role>();
        tempRoleList.Add(new Role(0,"小钻风","牛逼a ",2,"2000,2500","1,2","1,2","5,7","5,6","0.1,0.3"));
        FileUtil.writeConfigToPath<List<Role>>(Application.dataPath + "/Resources/data/" + roleConfig + ".xml", tempRoleList);
    }
    public List<Role> GetRoleList()
    {
        return roleList;
    }

    /// <summary>
    /// Matches _id against the position in the list, not the Role.ID field. Returns null when the
    /// list is empty or _id is out of range.
    /// </summary>
    public Role GetRoleByID(int _id)
    {
        if(roleList != null && roleList.Count >0)
        {
            for(int i = 0; i < roleList.Count;i++)
            {
                if(i == _id)
                {
                    return roleList[i];
                }
            }
        }
        return null;
    }
}
public class Role
{

    public int ID;
    public string Name;
    public string Desc;
    public int MaxLevel;
    public string MaxSpinSpeed;
    public string MoveSpeed;
    public string Resistance;
    public string AttackValue;
    public string DamageRadius;
    public string AttackInterval;


    public Role()
    {
        
    }
    public Role(int _id,string _name, string _desc, int _maxLevel, string _maxSpin, string _moveSpeed, string _resistance, string _attack,
        string _damageRadius,string _attackInterval)
    {
        ID = _id;
        Name = _name;
        Desc = _desc;
        MaxLevel = _maxLevel;
        MaxSpinSpeed = _maxSpin;
        MoveSpeed = _moveSpeed;
        Resistance = _resistance;
        AttackValue = _attack;
        DamageRadius = _damageRadius;
        AttackInterval = _attackInterval;
    }
    /// <summary>
    /// Stored as 1 or 0 under ID followed by "lock", so ID 3 uses "3lock". A key that was never set
    /// reads as locked.
    /// </summary>
    public bool UnLock
    {
        get { return PlayerPrefs.GetInt(ID+"lock",0) == 1;}
        set { PlayerPrefs.SetInt(ID+"lock",value?1:0); }
    }
    public int CurrentLevel
    {
        // Defaults to 1, which selects the first entry of every stat string. ID 3 uses the key
        // "3currentLevel".
        get { return PlayerPrefs.GetInt(ID+"currentLevel",1);}
        set { PlayerPrefs.SetInt(ID+"currentLevel",value); }
    }
    public float GetAttackValueByCurrentLevel()
    {
        return GetNumberFromText(AttackValue,CurrentLevel);
    }
    public float GetMaxSpinSpeedByCurrentLevel()
    {
        return GetNumberFromText(MaxSpinSpeed,CurrentLevel);
    }
    public float GetMoveSpeedByCurrentLevel()
    {
        return GetNumberFromText(MoveSpeed,CurrentLevel);
    }
    public float GetResistanceByCurrentLevel()
    {
        return GetNumberFromText(Resistance,CurrentLevel);
    }

    public float GetDamageRadiusByCurrentLevel()
    {
        return GetNumberFromText(DamageRadius,CurrentLevel);
    }
    public float GetAttackIntervalByCurrentLevel()
    {
        return GetNumberFromText(AttackInterval,CurrentLevel);
    }
    /// <summary>
    /// Reads the 1-based _index-th value. With AttackValue "5,7", level 2 gives 7, while level 3 or
    /// level 0 gives 0. Non-numeric entries throw FormatException.
    /// </summary>
    private float GetNumberFromText(string _text,int _index)
    {
        string[] strText = _text.Split(',');
        if(_index <= strText.Length)
        {
            for(int i = 0; i < strText.Length; i++)
            {
                if(i == _index -1)
                {
                    return float.Parse(strText[i], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        return 0;
    }
    
}
