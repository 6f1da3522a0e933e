/*
 * Steers the NavMeshAgent on this object once per LateUpdate while the game is Game_Run and
 * PlayerControl spins faster than 0.1. In 手动 the destination is the DragObj target. In 自动 it is
 * PlayerSeeker's seekTarget shifted by 2 on x and z, and nothing is sent when there is no
 * seekTarget. When spin drops to 0.1 or below, the DragObj is pulled back beneath this object.
 * Agent rotation is turned off in Start.
 */
using UnityEngine;
using DG.Tweening;

public class Follower : MonoBehaviour
{
    public DragObj target;

    public MoveType moveType = MoveType.CharacterControllerMove;

    public Vector3 moveDirection;

    private Vector3 targetLastPos;

    private Tweener tween;
    Vector3 mousePos;

    private CharacterController controller;

    public float speed = 40;

    private PlayerControl moveControl;

    public PlayerSeeker seeker;

    private UnityEngine.AI.NavMeshAgent navAgent;

    private float speedRate = 1;

    private float spinSpeed = 200;
    private Vector3 currentDirect;
    private float curentSpeedRate;

    private float offSet;

    private Transform targetTransform;

    private void Start()
    {
        moveControl = GetComponent<PlayerControl>();
        controller = GetComponent<CharacterController>();
        seeker = GetComponent<PlayerSeeker>();
        // Places the drag target under this object, keeping the target's own height.
        target.transform.position = new Vector3(transform.position.x, target.transform.position.y, transform.position.z);
        navAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        navAgent.updateRotation = false;
    }

    public void ResetControlType()
    {
    }

    private void LateUpdate()
    {
        if (CommonDefine.CurrentGameState != Game_State.Game_Run)
        {
            return;
        }
        if (moveControl.GetCurrentSpinSpeed() > 0.1f)
        {
            Vector3 directn = Vector3.zero;
            if (moveControl.controlType == EnumCharacterControlType.手动)
            {
                // In 手动 the direction is normalized; the 自动 branch leaves its length tied to the
                // distance.
                directn = transform.TransformDirection(target.transform.position - transform.position).normalized;
                offSet = 0;
                targetTransform = target.transform;
            }
            else if (moveControl.controlType == EnumCharacterControlType.自动)
            {
                if (seeker == null || seeker.seekTarget == null)
                {
                    return;
                }
                directn = transform.TransformDirection(seeker.seekTarget.transform.position - transform.position);

                targetTransform = seeker.seekTarget.transform;
                // Destination example: seekTarget at (10, 0, 10) gives (8, agent height, 8).
                offSet = 2;
            }
            moveDirection = directn;

            if (moveControl.GetCurrentSpinSpeed() < spinSpeed)
            {
                // Example: spin 100 against 200 gives 0.5; at 200 or above the rate is speedRate,
                // 1.
                curentSpeedRate = moveControl.GetCurrentSpinSpeed() / spinSpeed;
            }
            else
            {
                curentSpeedRate = speedRate;
            }
            if (navAgent != null && navAgent.enabled == true)
            {
                // Uses the agent's own height for y, so only x and z of the target matter.
                navAgent.SetDestination(new Vector3(targetTransform.position.x - offSet, navAgent.transform.position.y, targetTransform.position.z - offSet));
            }
        }
        else
        {
            ResetTargetPos();
        }
    }

    public void ResetTargetPos()
    {
        // Clones leave the drag target where it is.
        if (!moveControl.isClone)
        {
            target.transform.position = new Vector3(transform.position.x, target.transform.position.y, transform.position.z);
        }
    }
}
