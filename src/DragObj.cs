/*
 * Moves this object to the world point under the first touch, keeping its starting height. This
 * runs only while the game is neither Game_None nor Game_Over and the linked PlayerControl spins
 * faster than 0.1. Before any touch it tracks the screen centre. A touch that begins away from UI
 * switches moveControl to 手动, and a released touch switches it back to 自动. Follower then steers
 * toward this object while in 手动.
 */
using UnityEngine;

public class DragObj : MonoBehaviour
{
    public bool canDrag = true;
    //required components
    private Transform t;
    private Camera mainCam;
    private Vector3 offset;
    /// <summary>
    /// Height captured in Awake; every move keeps it.
    /// </summary>
    private float posY;
    public PlayerControl moveControl;
    Vector2 mousePos;

    void Awake()
    {
        t = this.transform;
        posY = this.transform.position.y;
        mainCam = Camera.main;
        // Screen centre until the first touch arrives.
        mousePos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
    }

    void Update()
    {
        if (CommonDefine.CurrentGameState == Game_State.Game_None || CommonDefine.CurrentGameState == Game_State.Game_Over)
        {
            return;
        }
        if (moveControl.GetCurrentSpinSpeed() > 0.1f)
        {
            if (Input.touchCount > 0)
            {
                mousePos = Input.GetTouch(0).position;
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        moveControl.controlType = EnumCharacterControlType.手动;
                    }
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    moveControl.controlType = EnumCharacterControlType.自动;
                }
            }
            // Camera-space depth of the object, so ScreenToWorldPoint lands at the same distance
            // and only x and z are taken.
            float dist = mainCam.WorldToScreenPoint(t.position).z;
            t.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, dist)).x, posY,
            mainCam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, dist)).z);
        }
    }

}
