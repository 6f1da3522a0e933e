/*
 * Keeps the endless-mode leaderboard. RankManager loads the named entries from the RankInfoConfig
 * XML on Awake and hands them out. Each EndlessRankInfo stores its best level in PlayerPrefs and
 * compares itself so that sorting puts higher levels first. A sample-writing helper creates twenty
 * entries with names drawn at random from a fixed pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankManager : MonoBehaviour {

    public static RankManager instance;
    /// <summary>
    /// The pool repeats some names, so sample entries can share a name. The ID prefix still keeps
    /// their PlayerPrefs keys apart.
    /// </summary>
    private string[] PlayerNames = {"Ross","Julie","Gloria","Carol","Malcolm ","Joan","Niki",
    "Betty","Linda","Whitney","Lily","Fred","Gary","William","Charles","Michael",
    "Karl","Barbara","Elizabeth","Helen","Katharine","Lee","Ann","Diana","Fiona","Bob","John","Thomas","Dean",
    "Paul","Jack","Brooke","Judy","Doris","Rudy","Amanda","Shirley","Joan","Tracy","Kevin","Louis","John","George",
    "Henry","Benjamin","Melody","Helen","Debbie","Lisa","Yvonne","Robert","Carl","Scott","Tom","Eddy",
    "Kris","Peter","Shelly","Mary","Dolly","Nancy","Jane","Barbara","Johnson","Bruce","Robert",
    "Peter","Bill","Joseph","John","Shirley","Emily","Sophia","Vivian","Lillian","Joy",
    "Burt","Charlie","Elliot","George","Johnson","Ross","Julie","Gloria","Carol","Richard",
    "James","Charles"," Bruce","David","Taylor","Wendy",
    "Grace","Vivian","Caroline","Samantha","Nick","Walt","John","Mark","Sam",
    "Davis","Neil","Carl"," Lewis","Billy","Maria","Kate",
    "Demi","Sunny","Wendy","Richard","Howard Allen",
    "Johnny","Robert","Martin","Jeff","Ava",
    "Christina","Judy","Susan","Grace","Alice","Paul","Sam",
    "Francis","Lewis","Stephen","Andy","Scott Joyce",
    "Sally","Margaret","Rebecca","Teresa","Rita","Jessica","Albert",
    "Kevin","Michael","Taylor","Jackson","Jack","Jimmy","Allen","Martin",
    " Vincent","Elizabeth","Kelly","May","Julie","Amanda","Fiona"
    };
    private List<EndlessRankInfo> rankInfoList = new List<EndlessRankInfo>();
    private string configName = "RankInfoConfig";

    void Awake()
    {
        instance = this;
        LoadConfig();
    }
    /// <summary>
    /// Entries get IDs 0 to 19 in order. The XML is written to Application.dataPath/Resources/data.
    /// </summary>
    private void CreateConfig()
    {
        List<EndlessRankInfo> tempInfoList = new List<EndlessRankInfo>();
        for(int i = 0; i < 20; i++)
        {
            EndlessRankInfo tempInfo = new EndlessRankInfo(i,GetDiffName());
            tempInfoList.Add(tempInfo);
        }
        FileUtil.writeConfigToPath<List<EndlessRankInfo>>(Application.dataPath + "/Resources/data/" + configName + ".xml", tempInfoList);
    }
    private void TestSameName()
    {
        for (int i = 0; i < 20;i++ )
        {
            
        }
    }
    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
    /// PlayerNames.Length - 1.
    /// </summary>
    private string GetDiffName()
    {
        string curName = string.Empty;
        do
        {
            curName = PlayerNames[Random.Range(0, PlayerNames.Length)];
        } while (!MatchNameWithArray(curName));
        return curName;
        
    }
    private bool MatchNameWithArray(string _name)
    {
        for(int i = 0; i < PlayerNames.Length; i++)
        {
            if (PlayerNames[i] == _name)
            {
                Debug.LogError("tempName: " + _name  + "playerName: "+ PlayerNames[i]);
                return true;
            }
        }
        return false;
    }
    private void LoadConfig()
    {
        FileUtil.loadConfig<List<EndlessRankInfo>>(configName, ref rankInfoList);
    }
    /// <summary>
    /// Returns the manager's own list, not a copy, so sorting it reorders the leaderboard for every
    /// caller.
    /// </summary>
    public List<EndlessRankInfo> GetEnelessRankInfoList()
    {
        return rankInfoList;
    }

}
public class EndlessRankInfo : System.IComparable<EndlessRankInfo>
{
    public int ID;
    public string name;

    public EndlessRankInfo()
    {
        
    }
    public EndlessRankInfo(int _id,string _name)
    {
        ID = _id;
        name = _name;
    }
    /// <summary>
    /// Keyed by ID followed by name, so ID 2 with name "Julie" uses "2Julie". A key that was never
    /// set reads as 0.
    /// </summary>
    public int highestLevel
    {
        get { return PlayerPrefs.GetInt(ID + name);}
        set { PlayerPrefs.SetInt(ID + name,value); }
    }


    /// <summary>
    /// The comparison puts the other entry's level first, so higher levels sort earlier. If this
    /// entry is at 5 and the other at 8, it returns 1 and this entry goes after. Equal levels
    /// return 0, and List.Sort leaves such entries in no fixed order.
    /// </summary>
    public int CompareTo(EndlessRankInfo _other)
    {
        if (_other == null)
        {
            // If other is not a valid object reference, this instance is greater. 
            return 1;
        }
        else
        {
            // Sort by highest level in descending order.
            return _other.highestLevel.CompareTo(this.highestLevel);
        }
    }

}
