using UnityEngine;
using UnityEngine.EventSystems;


/*  This component reports a long press after the user has held their finger down for a duration
	defined by the FIRST_HOLD constnat. It will then report a press every time each NEXT_HOLD
	constant amount of time	passes. Change them to get the desired timing for your game.
*/
public class LongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{    
    public delegate void LongPressDelegate();
    public event LongPressDelegate pressedEvent;

    private bool isDown = false;
    private bool firstPress = false; // first press in a sequence of long presses
    private float downTime = 0;
    private static float FIRST_HOLD = 0.5f;
    private static float NEXT_HOLD = 0.15f;

    /// <summary>
    /// Each press restarts the sequence, so the first repeat always waits the longer FIRST_HOLD.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        firstPress = true;
        downTime = Time.realtimeSinceStartup;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }

    void    Update()
    {
        if(!isDown) return;
        // Real time is used, so a paused or scaled timeScale does not change the pace.
        float holding = Time.realtimeSinceStartup - downTime;
        // Example: held 0.8 seconds gives a press at about 0.5 and one at about 0.65; timing runs
        // per frame, so presses can come late.
        if((firstPress && holding > FIRST_HOLD) || (!firstPress && holding > NEXT_HOLD))
        {
            firstPress = false;
            downTime = Time.realtimeSinceStartup;
            if( pressedEvent != null )
                pressedEvent();
        }
    }
}
