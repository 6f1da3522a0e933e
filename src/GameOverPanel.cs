/*
 * Fills the game-over panel each time it is enabled. It turns off monster spawning, calls
 * IOSADManager.ShowVideo, removes the previous rank rows, writes the score and coin labels for the
 * current game type, and copies RankManager's endless list. In endless mode it sorts that copy,
 * swapping the player in when the highest floor is at least 3. In timing mode it builds 19 random
 * names plus the player, with random scores placed around the player's kill count. Rows are
 * instantiated from a Resources prefab under rankGrid, and then the grid height is recomputed. The
 * buttons return to the menu, restart the current mode, or play a video that grants coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {
	
	public static GameOverPanel instance;

	public Text coinText;
	
	public Text singleGameScore;//单局游戏分数
	public Text singleScoreText;//单局游戏文本

	public Text currentAddition;//当前加成
	public Text addition;//视频加成

	public GameObject restartButton;//重新开始按钮
	public GameObject rechallengeButton;//再次挑战按钮
	public GameObject rebornButton;//复活按钮
	public GameObject rebornPanel;//复活界面


	public Text scoreText;//排行文本
	public Text myScoreText;
	public Text myScore;//玩家分数
	public Text myNameText;//玩家名字文本
	public Text myRank;//我的排名
	public GameObject rankGrid;//排行物体
	
	
	private RectTransform rectTransform;//GridLayout矩形部件
	private GridLayoutGroup gridLayoutGroup;//layout布局
	private string[] PlayerNames = new string[] {"Ross", "Julie", "Gloria", "Carol", "Malcolm ", "Joan", "Niki", "Betty", "Linda", "Whitney", "Lily", "Fred", "Gary", "William", "Charles", "Michael", "Karl", "Barbara", "Elizabeth", "Helen", "Katharine", "Lee", "Ann", "Diana", "Fiona", "Bob", "John", "Thomas", "Dean", "Paul", "Jack", "Brooke", "Judy", "Doris", "Rudy", "Amanda", "Shirley", "Joan", "Tracy", "Kevin", "Louis", "John", "George", "Henry", "Benjamin", "Melody", "Helen", "Debbie", "Lisa", "Yvonne", "Robert", "Carl", "Scott", "Tom", "Eddy", "Kris", "Peter", "Shelly", "Mary", "Dolly", "Nancy", "Jane", "Barbara", "Johnson", "Bruce", "Robert", "Peter", "Bill", "Joseph", "John", "Shirley", "Emily", "Sophia", "Vivian", "Lillian", "Joy", "Burt", "Charlie", "Elliot", "George", "Johnson", "Ross", "Julie", "Gloria", "Carol", "Richard", "James", "Charles", " Bruce", "David", "Taylor", "Wendy", "Grace", "Vivian", "Caroline", "Samantha", "Nick", "Walt", "John", "Mark", "Sam", "Davis", "Neil", "Carl", " Lewis", "Billy", "Maria", "Kate", "Demi", "Sunny", "Wendy", "Richard", "Howard Allen", "Johnny", "Robert", "Martin", "Jeff", "Ava", "Christina", "Judy", "Susan", "Grace", "Alice", "Paul", "Sam", "Francis", "Lewis", "Stephen", "Andy", "Scott Joyce", "Sally", "Margaret", "Rebecca", "Teresa", "Rita", "Jessica", "Albert", "Kevin", "Michael", "Taylor", "Jackson", "Jack", "Jimmy", "Allen", "Martin", " Vincent", "Elizabeth", "Kelly", "May", "Julie", "Amanda", "Fiona"};
	private List<RankInfo> rankInfoList=new List<RankInfo>();//排行汇总
	private string rankItemPrefabPath = "Prefabs/UIPrefabs/rankItem";//排行预制体路径
	public string myName = "Me";//自己名字

	
	private void Awake()
	{
		rectTransform = rankGrid.GetComponent<RectTransform>();
		gridLayoutGroup = rankGrid.GetComponent<GridLayoutGroup>();
	}

	private void OnEnable()
	{
		MonsterPointerManager.instance.SetOpenSpawn(false);
		IOSADManager.ShowVideo(PageID.结算界面_插屏, null);
		// Each child is detached before Destroy, and the loop runs from the last child down so the
		// indices stay valid as childCount shrinks. Without the detach, the destroyed rows would
		// still count in RefreshGridLength during this frame.
		for (int i = rankGrid.transform.childCount - 1; i >= 0; i--)
		{
			Transform item = rankGrid.transform.GetChild(i);
			item.parent = null;
			Destroy(item.gameObject);
		}
		rankInfoList.Clear();
		// Init runs first so RefreshMySelf sets myRank to "No Rank"; the ranking code below may
		// overwrite it.
		Init();
		// A new list is built, so RemoveAt, Insert and Sort in EndlessRankLogic change only this
		// list, not RankManager's; the elements themselves are shared.
		endlessRankInfoList = new List<EndlessRankInfo>(RankManager.instance.GetEnelessRankInfoList());
		InitRankInfoList();
	}

	
	/// <summary>
	/// 初始化
	/// </summary>
	private void Init()
	{
		// Game types other than these two leave the labels as they are.
		if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
		{
			scoreText.text = "HFloor";
			myScoreText.text = "HFloor";
			singleScoreText.text = "HFloor";
			singleGameScore.text = "" + CommonDefine.HighestFloor;
		}
		else if (CommonDefine.CurrentGameType == GameType.TimingMode)
		{
			singleScoreText.text = "Kill";
			myScoreText.text = "Kill";
			scoreText.text = "Kill";
			singleGameScore.text = "" + CommonDefine.TempKillCount;
			// The kill total grows by TempKillCount every time the panel is enabled in timing
			// mode.
			CommonDefine.KillZOmbieCount += CommonDefine.TempKillCount;
		}


		coinText.text = CoinManager.instance.ShowSingleGameCoin().BigValueToString();
		RefreshMySelf();
		ShowAddition();
	}



	//显示加成
	private void ShowAddition()
	{
		currentAddition.text = CommonDefine.TotalAdditionRatio.ToString();
		// Shows the ratio for the next floor, CurrentFloor + 1.
		addition.text = Extension.SingleRebornRatio(CommonDefine.CurrentFloor + 1).ToString();
	}


	/// <summary>
	/// 更新
	/// </summary>
	public void RefreshMySelf()
	{
		if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
		{
			myScore.text = "" + CommonDefine.HighestFloor;
			myNameText.text = "Me";
			myRank.text = "No Rank";
		}
		else if (CommonDefine.CurrentGameType == GameType.TimingMode)
		{
			myScore.text = "" + CommonDefine.TempKillCount;
			myNameText.text = "Me";
			myRank.text = "No Rank";
		}
	}

	/// <summary>
	/// 返回按钮点击
	/// </summary>
	public void OnBackClick()
	{
		GameController.instance.BackoMainMenu();
	}

	/// <summary>
	/// 重新开始按钮点击
	/// </summary>
	public void OnRefreshClick()
	{

		if (CommonDefine.CurrentGameType == GameType.TimingMode)
		{
			GameController.instance.RefreshTimingModeGame();
		}
		else if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
		{
			GameController.instance.RestartEndlessGame();
		}

		// The per-game coin count is reset after the mode's restart call.
		CoinManager.instance.InitSingleCoin();
	}


	/// <summary>
	/// 初始化排行 
	/// </summary>
	private void InitRankInfoList()
	{
		// Adds 19 entries with score 0; RankListByType then inserts the player, making 20 rows.
		// Endless mode does not use this list.
		for (int i = 0; i < 19; i++)
		{
			rankInfoList.Add(new RankInfo(PlayerNames[UnityEngine.Random.Range(0, PlayerNames.Length - 1)], 0));
		}
		RankLogic();
	}
	

	/// <summary>
	/// 排行处理
	/// </summary>
	public void RankLogic()
	{
		if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
		{
			EndlessRankLogic();
		}
		else if (CommonDefine.CurrentGameType == GameType.TimingMode)
		{
			RankListByType(CommonDefine.TempKillCount);
		}
	}



	private List<EndlessRankInfo> endlessRankInfoList = new List<EndlessRankInfo>();


	/// <summary>
	/// 无尽模式排行 处理
	/// </summary>
	private void EndlessRankLogic()
	{
		EndlessRankInfo selfRankInfo = new EndlessRankInfo(endlessRankInfoList.Count, myName);
		selfRankInfo.highestLevel = CommonDefine.HighestFloor;

		// When HighestFloor is at least 3, the last entry is dropped and the player is inserted,
		// so the count stays the same. After Sort, the player's place comes from EndlessRankInfo's
		// ordering, not from randomIndex. Below floor 3 the player is left out and myRank keeps
		// "No Rank".
		int randomIndex = UnityEngine.Random.Range(0, endlessRankInfoList.Count);
		if (CommonDefine.HighestFloor >= 3)
		{
			endlessRankInfoList.RemoveAt(endlessRankInfoList.Count - 1);
			endlessRankInfoList.Insert(randomIndex, selfRankInfo);
		}

		endlessRankInfoList.Sort();

		ShowEndlessItem();
	

	}




	/// <summary>
	/// 杀戮模式和生日模式排行
	/// </summary>
	private void RankListByType(int _selfValue)
	{
		// The integer Range excludes its maximum, so index runs from 0 to Count inclusive. Entries
		// before index get scores from self to self+49 and entries after get scores below self.
		// For example, with self=10 and index=5, rows 0 to 4 get 10 to 59 and rows 6 to 19 get 0
		// to 9. The descending Sort keeps the player near index, though ties at 10 may swap
		// places.
		int index = UnityEngine.Random.Range(0, rankInfoList.Count + 1);
		// The rank number is shown only for kill counts above 3; otherwise "No Rank" remains.
		if (_selfValue > 3)
		{
			myRank.text = (index + 1).ToString();
		}

		rankInfoList.Insert(index, new RankInfo(myName, _selfValue));

		for (int i = 0; i < rankInfoList.Count; i++)
		{
			if (i < index)
			{
				rankInfoList[i].highestLevel = UnityEngine.Random.Range(_selfValue, _selfValue + 50);
			}
			else if (i > index)
			{
				rankInfoList[i].highestLevel = UnityEngine.Random.Range(0, _selfValue);
			}
		}

		rankInfoList.Sort();
		ShowRankItem();
	}

	
	/// <summary>
	/// 显示无尽模式排行Item
	/// </summary>
	private void ShowEndlessItem()
	{
		GameObject item = null;
		for (int i = 0; i < endlessRankInfoList.Count; i++)
		{
			item = Extension.GetPrefabFromResource(rankItemPrefabPath);
			item.transform.parent = rankGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0, item.transform.localPosition.y, 0);
			item.GetComponent<RankItem>().Init(i + 1, endlessRankInfoList[i].name, endlessRankInfoList[i].highestLevel);
			// The rank is found by name, only when the player was inserted, that is when
			// HighestFloor is at least 3.
			if (endlessRankInfoList[i].name == myName && CommonDefine.HighestFloor >= 3)
			{
				myRank.text = (i + 1).ToString();
			}
		}

		RefreshGridLength();
	}


	/// <summary>
	/// 显示杀戮和生日模式排行列表
	/// </summary>
	private void ShowRankItem()
	{
		GameObject item = null;
		for (int i = 0; i < rankInfoList.Count; i++)
		{
			item = Extension.GetPrefabFromResource(rankItemPrefabPath);
			item.transform.parent = rankGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0, item.transform.localPosition.y, 0);
			item.GetComponent<RankItem>().Init(i + 1, rankInfoList[i].name, rankInfoList[i].highestLevel);
		}

		RefreshGridLength();
	}


	/// <summary>
	/// 刷新Grid布局长度
	/// </summary>
	private void RefreshGridLength()
	{
		// The height is cellSize.y × n + spacing.y × (n − 1). For example, 20 rows with cell 80
		// and spacing 10 give 1600 + 190 = 1790.
		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, gridLayoutGroup.cellSize.y*
		rankGrid.transform.childCount + gridLayoutGroup.spacing.y*(rankGrid.transform.childCount - 1));
	}




	/// <summary>
	///  视频领取点击
	/// </summary>
	public void OnVideoClick()
	{
		// GetReward is passed as the callback, so the reward is granted from IOSADManager's call
		// rather than here.
		IOSADManager.ShowVideo(PageID.结算界面_视频, GetReward);
	}


	/// <summary>
	/// 获取奖励
	/// </summary>
	private void GetReward()
	{
		// The reward is GoldCoinOutput(10, CurrentFloor + 1) × 50. It is computed once for the
		// message and again for AddCoins.
		UIManager.instance.ShowAlertTip("You get " + (Extension.GoldCoinOutput(10, CommonDefine.CurrentFloor + 1) * 50d).BigValueToString() + " coins reward!", null);
		CoinManager.instance.AddCoins(Extension.GoldCoinOutput(10, CommonDefine.CurrentFloor + 1) * 50);

		// Achievement progress is recalculated after the coins are added, and only then is the
		// coin achievement pop-up requested.
		AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_GetCoin, null);
		AchievementSystem.instance.AchievePouUps(AchievementType.Achievement_GetCoin);
	}
}



/// <summary>
/// 排行数据
/// </summary>
public class RankInfo : IComparable<RankInfo>
{
	public string name;
	public int highestLevel;
	public RankInfo() { }
	public RankInfo(string _name, int _level)
	{
		this.name = _name;
		this.highestLevel = _level;
	}
	
	public int CompareTo(RankInfo _other)
	{
		if (_other == null)
		{
			return 1;
		}
		// The arguments are swapped, so higher highestLevel sorts first. For example, with a=5 and
		// b=9, a.CompareTo(b) is 9.CompareTo(5) = 1, which places a after b. A null other counts
		// as smaller, so this entry sorts after it.
		return _other.highestLevel.CompareTo(highestLevel);
	}

}
