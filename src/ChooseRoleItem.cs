/*
 * Shows one role entry on the role selection screen. Init stores the PlayerInfo and container
 * index, sets an unlock hint for indices 1 and 2, spawns the role model as a child, and calls
 * Refresh, which toggles the lock tip and the buy button. The first click or buy press only passes
 * the index to ChooseRoleControl.JumpToSelect. A later buy press on an unlocked role that is not
 * in use equips it, sets UserDefine.UserID, passes the PlayerID to ChooseRoleControl.RefreshButton
 * and re-initialises the player through GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseRoleItem : MonoBehaviour
{

    private PlayerInfo playerInfo;
    public Button buyButton;
    public GameObject unlockTip;
    public Text tips;
    public Text equipText;
    public int index;//角色所在容器的下标
    public bool isEquiped;
    private GameObject playerModel;
    public void Init(PlayerInfo _playerInfo ,int _index)
    {
        this.playerInfo = _playerInfo;
        this.index = _index;
        if (_index == 1)
        {
            //Sign in two days to unlock the role
            tips.text = "Sign two days to unlock the role";
        }
        else if (_index == 2)
        {
            //Sign in seven days to unlock the role
            tips.text = "Sign seven days to unlock the role";
        }
        // When the spawn returns null, Init returns before Refresh, so the lock tip and buy button
        // keep whatever state they had.
        playerModel = UResourceManager.Spawn("UI物体", playerInfo.ModelID);
        if (playerModel == null)
            return;
		playerModel.layer = 5;
        playerModel.transform.SetParent(transform);
        playerModel.transform.SetAsFirstSibling();
        playerModel.transform.localScale = Vector3.one * 33;
        playerModel.transform.localPosition = new Vector3(0, -50f, -100);
        Refresh();
    }

    /// <summary>
    ///  刷新状态
    /// </summary>
    private void Refresh()
    {
        //加锁
        unlockTip.SetActive(!this.playerInfo.IsUnlock);
        bool isNotEquiped = playerInfo.IsUnlock && !playerInfo.IsEquiped;
        bool isLockedAndNotEquiped = !playerInfo.IsUnlock && !playerInfo.IsEquiped;
        // Only an unlocked role that is not in use shows the button. A locked role, and a role
        // already in use, both hide it.
        if (isLockedAndNotEquiped)
        {
            //未解锁未使用 未显示
            buyButton.gameObject.SetActive(false);
        }
        else if (isNotEquiped)
        {
            //解锁未使用  unuse
            buyButton.gameObject.SetActive(true);
        }
        else
        {
            //already in use 已经使用 显示
            buyButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 如果点击角色模型
    /// </summary>
    public void OnClick()
    {

        // isEquiped is this component's own flag and is separate from playerInfo.IsEquiped. Once
        // it is set here or in OnBuyClick, nothing in this class clears it, so later clicks return
        // early.
        if (isEquiped == true)
            return;
        isEquiped = true;
        ChooseRoleControl.instance.JumpToSelect(index);



    }


    /// <summary>
    /// 购买角色
    /// </summary>
    private void UnlockRole()
    {
        playerInfo.IsUnlock = true;
    }


    /// <summary>
    /// 购买 使用角色  按钮
    /// </summary>
    public void OnBuyClick()
    {
        // The first press only selects the role, exactly as OnClick does; equipping needs a later
        // press.
        if (isEquiped == false)
        {
            isEquiped = true;
            ChooseRoleControl.instance.JumpToSelect(index);
            return;
        }

        if (playerInfo.IsUnlock == false)
            return;

        // The role is marked as equipped before Refresh so that the button hides. UserID is
        // assigned before PlayerInit and SetPlayerState(Run) run.
        if (playerInfo.IsEquiped == false)
        {
            playerInfo.IsEquiped = true;
            Refresh();
            UserDefine.UserID = playerInfo.PlayerID;
           
            ChooseRoleControl.instance.RefreshButton(playerInfo.PlayerID);
            //更换角色
            GameController.instance.PlayerInit();
            GameController.instance.SetPlayerState(PlayerState.Run);

        }

    }

    /// <summary>
    /// 取消使用
    /// </summary>
    public void UnEquip()
    {
        // This clears only playerInfo.IsEquiped, not the local isEquiped flag.
        playerInfo.IsEquiped = false;
        Refresh();
    }




}
