/*
 * Shows one health bar for the enemy currently being attacked. SetCurrentAttackTarget sets the
 * target and its maximum health, and Update then refreshes current health and screen position
 * every frame. When there is no target or the target's state is Dead, the target is dropped and
 * the bar is hidden.
 */
using UnityEngine;

public class ZombieBloodManager : MonoBehaviour
{
    public static ZombieBloodManager instance;
    public ZombieBlood zombieBlood;
    public Transform zombieBloodParent;
    private NavZombieControl zombieControl;
    private Camera mainCamera;
    private Vector3 pos;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Needs MonsterPointerManager.instance to exist by the time this Start runs.
        zombieBloodParent = MonsterPointerManager.instance.bloodParent;
        mainCamera = Camera.main;
    }

    void Update()
    {
        if (zombieControl != null && zombieControl.state == EnemyState.Dead)
        {
            zombieControl = null;
        }

        if (zombieControl == null)
        {
            if (zombieBlood.gameObject.activeSelf)
            {
                zombieBlood.gameObject.SetActive(false);
            }
            return;
        }

        if (!zombieBlood.gameObject.activeSelf)
        {
            zombieBlood.gameObject.SetActive(true);
        }

        RefreshBloodValue();
        ResetBloodPosition();
    }

    /// <summary>
    /// 设置攻击目标
    /// </summary>
    /// <param name="_zombie">Zombie.</param>
    public void SetCurrentAttackTarget(NavZombieControl _zombie)
    {
        zombieControl = _zombie;
        if (zombieControl == null)
        {
            return;
        }

        GetZombieBlood();
    }

    /// <summary>
    /// 获取最大血量
    /// </summary>
    public void GetZombieBlood()
    {
        zombieBlood.SetBloodNum(zombieControl.GetMaxBlood());
    }

    /// <summary>
    /// 刷新血槽的值
    /// </summary>
    public void RefreshBloodValue()
    {
        zombieBlood.UpdateBloodNum(zombieControl.GetCurrentBlood());
    }



    /// <summary>
    /// 重置坐标
    /// </summary>
    public void ResetBloodPosition()
    {
        if (zombieBlood == null || !zombieBlood.gameObject.activeSelf)
        {
            return;
        }

        // Maps the screen point into a 720 by 1280 reference space centred on zero, then lifts it
        // 80 units. On a 1080 by 1920 screen, a target at screen (540, 960) gives x = 540 ×
        // 720/1080 = 360, minus 360, so 0. It gives y = 960 × 1280/1920 = 640, minus 640, plus 80,
        // so 80.
        pos = mainCamera.WorldToScreenPoint(zombieControl.transform.position);
        pos.x *= 720f / Screen.width;
        pos.y *= 1280f / Screen.height;

        Vector3 targetPos = new Vector2(pos.x - 360, pos.y - 640 + 80);
        zombieBlood.transform.localPosition = targetPos;
    }

    public void InActiveBlood()
    {
        zombieBlood.gameObject.SetActive(false);
    }
}
