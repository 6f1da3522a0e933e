/*
 * Plays the opening intro. Awake pauses the game and calls Reset, which puts the character below
 * the camera with a fast spin and starts a DOTween chain: the character moves to bornPoint while
 * the camera climbs, holds, then settles behind the character. When the chain ends, the game
 * switches to Run, the UI returns and this component removes itself.
 */
using DG.Tweening;
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour
{
    public Transform bornPoint;
    public Transform character;
    public Vector3 posDifference;
    public float smoothTime = 0.01f;
    Vector3 cameraVelocity = Vector3.zero;
    float spinSpeed = 1000;
    bool gameStart;
    Vector3 selfPos;

    void Awake()
    {
        CommonDefine.CurrentGameState = Game_State.Game_Pause;
        Reset();
    }

    void Start()
    {
        GameController.instance.HideUIInCG();
    }

    void Update()
    {
        // Spin drops 4 per frame down to 1000, then 12 per frame to 0. From 2000 that takes 250
        // frames, then roughly 80 more.
        spinSpeed -= 4f;
        if (spinSpeed<1000)
        {
            spinSpeed -= 8;
        }
        if (spinSpeed<0)
        {
            spinSpeed = 0;
        }
        character.transform.GetChild(0).Rotate(new Vector3(0, 1, 0) * Time.deltaTime * spinSpeed, Space.Self);
    }

    void OpeningCG()
    {
        character.DOMove(bornPoint.position, 1.2f).SetEase(Ease.InExpo);
        transform.DOMoveY(bornPoint.position.y + 27, 1.2f).SetEase(Ease.InExpo).OnComplete(() =>
        {
            // Moving to its own position acts as a 0.3 s hold.
            transform.DOMove(transform.position, 0.3f).OnComplete(() =>
            {
                // character.position is read when this tween is created, after the character's 1.2
                // s move, so the camera ends at bornPoint plus posDifference.
                transform.DOMove(character.position + posDifference, 0.5f).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    CommonDefine.CurrentGameState = Game_State.Game_Run;
                    character.transform.position = bornPoint.position;
                    spinSpeed = 0;
                    GameController.instance.ShowUIAfterCG();
                    Destroy(this);
                });
            });
        });
    }

    public void Reset()
    {
        spinSpeed = 2000;
        selfPos = transform.position;
        // The character starts 5 units below the camera and 3 ahead of it on z.
        character.position = new Vector3(transform.position.x, transform.position.y - 5, transform.position.z + 3);
        OpeningCG();
    }
}
