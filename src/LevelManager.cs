/*
 * Holds Inspector-edited enemy wave data in three nested levels: each floor lists groups, and each
 * group lists pots that give an enemy id, a count and spawn-point choices. The foldout flags only
 * record expanded state for an editor view. FoldoutAll on the manager cascades one value down
 * through every floor, group and pot.
 */
using UnityEngine;


[System.Serializable]
public class LevelManager : MonoBehaviour {
	[CNInspector("测试关卡")]
	public int testFloor;
	public ZombieFloor[] zombieFloor;

	public bool foldout;

	public void FoldoutAll(bool val)
	{
		foldout = val;
		// A null array ends the cascade at that level without error, as it does in ZombieFloor and
		// ZombieGroup.
		if (zombieFloor == null)
			return;
		for (int i = 0; i < zombieFloor.Length; i++) {
			zombieFloor[i].FoldoutAll( foldout);

		}
	}

}


[System.Serializable]
public class ZombieFloor
{
	public  ZombieGroup[] zombieGroups ;
	public bool foldout;

	public void FoldoutAll(bool val)
	{
		foldout = val;
		if (zombieGroups == null)
			return;
		for (int i = 0; i < zombieGroups.Length; i++) {
			zombieGroups[i].FoldoutAll( foldout);

		}
	}
}
[System.Serializable]
public class ZombieGroup {
	[CNInspector("一组怪物生成方式")]

	public SpawnGroupMonsterType spawnType;
	[CNInspector("生成单个怪时间间隔")]
	public float spawnZombieInterval;
	[CNInspector("距离下一组怪时间间隔")]
	public float spawnGroupInterval;
	[CNInspector("出怪位置是否随机")]
	public bool isRandomBornPosition;
	[CNInspector("出怪点位置类型")]
	public MonsterPointDirection[] pointDirects;
	[CNInspector("出怪点列表")]
	public MonsterPoint[] spawnPoses;
	[CNInspector("怪物血量倍率")]
	public float zombieBloodRates = 1f;
	[CNInspector("怪物攻击力倍率")]
	public  float zombieAttackRates = 1f;
	public ZombiePot[] zombiePots;

	public bool foldout;

	public void FoldoutAll(bool val)
	{
		foldout = val;
		if (zombiePots == null)
			return;
		for (int i = 0; i < zombiePots.Length; i++) {
			// Pots have no children of their own, so their flag is set directly.
			zombiePots[i].foldout =  val;

		}
	}
}
[System.Serializable]
public class ZombiePot
{

	[CNInspector("是否在指定出生点生成(覆盖随机位置)")]
	public bool bornOnTargetPoint;
	[CNInspector("出生点枚举")]

	public MonsterPointDirection pointDirect;
	[CNInspector("出生点")]
	public MonsterPoint zombieBornPoint;
	[CNInspector("怪物编号")]
	public int enemyId;
	[CNInspector("是否随机怪物编号")]
	public bool random = true;
	[CNInspector("怪物数量")]
	public int maxZombieNum;

	public bool foldout;
}
