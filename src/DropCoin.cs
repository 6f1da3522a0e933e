/*
 * Animates a pooled dropped coin and lets the player collect it. Init places it at startPos. For
 * one second it moves toward endPos and cannot be picked up; after that it stays collectable for
 * five seconds, fading or blinking during the last two. It returns to the pool when time runs out
 * or the player touches it. It stays frozen in the main menu and game-over states.
 */
using UnityEngine;

public class DropCoin : MonoBehaviour {

    private AudioSource audioSource;
    public Transform coin;
    MeshRenderer coinMeshRenderer;

    private float durationTime = 5.0f;
    private float flyTime = 2.0f;

    private float currentDurationTime;
    private float currentFlyTime;

    private int coinNum = 10;

    private DropCoinState coinState;
    /// <summary>
    /// Timers change nextState. Each handler then copies it into coinState, which the pickup check
    /// reads, so pickup becomes possible one frame after the switch.
    /// </summary>
    private DropCoinState nextState = DropCoinState.CannotPickUp;

    public Vector3 endPos;
    public Vector3 startPos;
    private AudioClip pickSound;
    Transform player;
    private Vector3 speed;
    private Vector3 rotate;
    private Vector3 axis;
    private Vector3 playerPos;

    public bool Splash;

    private Camera mainCamera;

    private int splashTime;
    /// <summary>
    /// Counted in frames, not seconds, so the blink rate depends on frame rate.
    /// </summary>
    private int controlSplashTime = 50;
    private float coinAlpha = 1.0f;
    private float currentAnimationTime;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        pickSound = MusicManager.instance.GetAudioClip("BossAlert");
        player = MonsterPointerManager.instance.player;
        coinMeshRenderer = coin.GetComponent<MeshRenderer>();
        mainCamera = Camera.main;
    }

    private float tempTime = 1.0f;

    private float AnimationTime = 0.1f;
    /// <summary>
    /// Must run on every reuse, after startPos and endPos are set, because it resets timers, alpha,
    /// state and position.
    /// </summary>
    public void Init()
    {
        currentDurationTime = durationTime;
        currentFlyTime = flyTime;
        transform.position = startPos;
        coinState = DropCoinState.Born;
        nextState = DropCoinState.CannotPickUp;
        speed = new Vector3(Random.Range(-10,-15), 0, Random.Range(-2,2));
        rotate = new Vector3(Random.Range(0,1f),0,Random.Range(0,1f));
        axis = new Vector3(0, Random.Range(1, 360), Random.Range(1, 360));
        playerPos = player.transform.position;
        currentAnimationTime = Random.Range(0.05f, AnimationTime);
        tempTime = 1.0f;
        coinAlpha = 1.0f;
        coinMeshRenderer.material.color = new Color(1, 1, 1, coinAlpha);
        splashTime = 0;
    }

    void Update()
    {
        if (CommonDefine.CurrentGameState == Game_State.Game_MainMenu || CommonDefine.CurrentGameState == Game_State.Game_Over)
        {
            return;
        }

        PickUpLogic();
    }

    private void ShowAnimation()
    {
        ExplodeAnimation();
    }

    void PickUpLogic()
    {
        switch (nextState)
        {
            case DropCoinState.CannotPickUp:
                {
                    CannotPickUpState();
                    break;
                }
            case DropCoinState.CanPickUp:
                {
                    CanPickUpState();
                    break;
                }
            case DropCoinState.Born:
                {
                    NoneState();
                    break;
                }
        }
    }

    private void NoneState()
    {
        if (coinState != nextState)
        {
            coinState = nextState;
        }
    }

    private void CanPickUpState()
    {
        if (coinState != nextState)
        {
            coinState = nextState;
        }
        ShowCoin();
    }

    private void CannotPickUpState()
    {
        if (coinState != nextState)
        {
            coinState = nextState;
        }

        // After 1 s the coin becomes collectable, whether or not it has reached endPos.
        tempTime -= Time.deltaTime;
        if(tempTime <= 0)
        {
            tempTime = 0.0f;
            nextState = DropCoinState.CanPickUp;
        }

        // Moves at 20 units per second and stops once it is within 0.1 of endPos.
        if (Vector3.Distance(transform.position, endPos) < 0.1f)
        {
            return;
        }

        ShowAnimation();
    }

    public void ShowCoin()
    {
        currentDurationTime -= Time.deltaTime;
        if(currentDurationTime < 2.0f)
        {
            if(!Splash)
            {
                // Losing 0.5 alpha per second over the final 2 s takes the coin from 1 to about 0
                // just as its lifetime ends.
                coinAlpha -= Time.deltaTime * 0.5f;
                coinMeshRenderer.material.color = new Color(1, 1, 1, coinAlpha);
            }
            else
            {
                // Frames 0–50 are opaque and frames 51–100 transparent; then the counter resets
                // and the cycle repeats.
                if (splashTime <= controlSplashTime)
                {
                    coinMeshRenderer.material.color = new Color(1, 1, 1, 1);
                    splashTime++;
                }
                else if (splashTime > controlSplashTime && splashTime <= controlSplashTime * 2)
                {
                    coinMeshRenderer.material.color = new Color(1, 1, 1, 0);
                    splashTime++;
                }
                else
                {
                    splashTime = 0;
                }
            }
        }

        if (currentDurationTime <= 0)
        {
            // The duration is reset before recycling, although Init resets it again on reuse.
            currentDurationTime = durationTime;
            RecycleCoin();
        }
    }

    //爆炸动画
    private void ExplodeAnimation()
    {
        transform.position = Vector3.MoveTowards(transform.position, endPos, Time.deltaTime * 20.0f);
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            // Only after the switch to CanPickUp does touching an object tagged "Player" give its
            // PlayerControl coinNum (10) and recycle the coin.
            if (coinState == DropCoinState.CanPickUp)
            {
                GameObject player = collider.gameObject;
                player.GetComponent<PlayerControl>().ApplyGetCoin(coinNum);
                RecycleCoin();
            }
        }
    }

    void RecycleCoin()
    {
        transform.Recycle();
    }
}
