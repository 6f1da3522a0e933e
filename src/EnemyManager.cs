/*
 * Holds enemy records loaded from the "EnemyConfig" file when the component wakes, and publishes
 * itself through a static instance. Callers can look records up by ID, take the whole list or draw
 * a random ID, and get -1 or null when the list is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyManager : MonoBehaviour
{
	public static EnemyManager instance ;
	private static string enemyConfigName = "EnemyConfig";
	private List<EnemyInfo> enemyList = new List<EnemyInfo> ();

	private void Awake(){
		instance = this;
		this.LoadConfig ();
	}

	public int GetRandomEnemyId(){
		int randomId = 0;
		if (enemyList == null) {
			return -1;
		}
		if (enemyList.Count == 0) {
			return -1;
		}
		// Redraws until the picked ID is 100 or less, so only such IDs are returned.
		do {
			randomId = enemyList[UnityEngine.Random.Range(0, enemyList.Count)].ID;
		} while (randomId > 100);
		return randomId;
	}

	private void CreateConfig(){
		List<EnemyInfo> cfgList = new List<EnemyInfo> ();

		FileUtil.writeConfigToPath<List<EnemyInfo>> (Application.dataPath + "/Resources/data/" + EnemyManager.enemyConfigName + ".xml", cfgList,false);
	}

	private void LoadConfig(){
		FileUtil.loadConfig<List<EnemyInfo>> (EnemyManager.enemyConfigName, ref enemyList, null,false);
	}

	public EnemyInfo GetEnemyInfoByID(int _id){
		if (enemyList!=null && enemyList.Count > 0){
			// Linear scan, so with duplicate IDs the first match wins.
			for (int i=0; i<enemyList.Count; i++){
				if (enemyList[i].ID == _id){
					return enemyList[i];
				}
			}
		}
		return null;
	}

	public List<EnemyInfo> GetEnemyList(){
		if (enemyList!=null &&enemyList.Count > 0){
			// Hands back the list field itself, so callers share and can modify it.
			return enemyList;
		}
		return null;
	}
}
