/*
 * Loads the boss skill table from the BossSkillConfig file into a list at Awake and exposes it
 * through a static instance. It also looks up entries by position and parses comma-separated skill
 * ID text. CreateConfig writes a one-entry sample file under the project's Resources/data folder.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class BossSkillInfo {
    public int ID;
    public string Name;
    public float DamageValue;

    public BossSkillInfo() { }
    public BossSkillInfo(int _id, string _name, float _damageValue) {
        ID = _id;
        Name = _name;
        DamageValue = _damageValue;
    }
} 

public class BossSkillInfoManager : MonoBehaviour {
    public static BossSkillInfoManager instance;

    private List<BossSkillInfo> skillList = new List<BossSkillInfo>();
    private string configName = "BossSkillConfig";

    private void Awake() {
        instance = this;
        LoadConfig();
    }

    private void LoadConfig() {
        FileUtil.loadConfig<List<BossSkillInfo>>(configName, ref skillList);
    }

    private void CreateConfig() {
        List<BossSkillInfo> config = new List<BossSkillInfo>();
        config.Add(new BossSkillInfo(1, "SummonMOBS", 10.0f));

        FileUtil.writeConfigToPath<List<BossSkillInfo>>(Application.dataPath + "/Resources/data/" + configName + ".xml", config);
    }

    public BossSkillInfo GetBossSkillInfoByID(int _id) {
        if (skillList != null && skillList.Count > 0 && _id != 0) {
            for (int i = 0; i < skillList.Count; i++) {
                // Lookup goes by list position, not by the ID field: _id 1 returns skillList[0].
                // An _id of 0, an empty list or an _id past the end returns null.
                if (_id == (i+1)) {
                    return skillList[i];
                }
            }
        }
        return null;
    }

    public int[] ParseSkillID(string _skillIDText) {
        int[] result = null;
        // "1,2" yields [1, 2]. A piece that is not an integer, such as the empty piece in "1,",
        // makes int.Parse throw.
        string[] skillIds = _skillIDText.Split(',');

        if (skillIds.Length > 0) {
            result = new int[skillIds.Length];
            for (int i = 0; i < skillIds.Length; i++) {
                result[i] = int.Parse(skillIds[i]);
            }
        }

        return result;
    }

    public List<BossSkillInfo> GetBossSkillInfoList() {
        return skillList;
    }
} 
