/*
 * Turns a single-touch drag into a shot. OnPress records the starting point. OnDrag tracks
 * vertical travel as power and fires early once the slider passes 0.2 after the finger has been
 * down for one second; otherwise releasing the touch fires it. SwipeIt converts the swipe into
 * power and side angle and raises the static onSwipe event that BasketBallPlayer2 listens to.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour
{
    #region OnSwipe

    public delegate void OnSwipe(float shootPower, float rightAngle);
    public static event OnSwipe onSwipe;

    #endregion

    /// <summary>
    /// Percent of screen height that counts as full power 1.
    /// </summary>
    public float bestSwipe;

    Vector2 startPos;

    Vector2 endPos;

    Vector2 difference;

    bool isDrag;

    float nextSwipe;

    bool isSwiped;

    float shootPower;
    float rightAngle;

    void Start()
    {

    }
    void OnDrag(Vector2 delta)
    {
        if (isDrag == false)
            return;
        endPos = Input.GetTouch(0).position;
        difference = endPos - startPos;
        // Example: with bestSwipe 30, a swipe of 45% of screen height gives 100 × 0.45 / 30 = 1.5,
        // the clamp maximum.
        shootPower = 100 * difference.y / Screen.height / bestSwipe;
        shootPower = Mathf.Clamp(shootPower, 0, 1.5f);
        
        if (Global.CAN_SWIPE)
        {
            // Maps power 0–1 onto slider values 0–0.5, and power 1–1.5 onto 0.5–1.
            Global.POWER_SLIDER.sliderValue = shootPower > 1 ? shootPower - 1 + 0.5f : shootPower * 0.5f;
        }

        // nextSwipe allows the early shot only after the touch has been held for one second.
        if (Time.time > nextSwipe && Global.CAN_SWIPE && Global.POWER_SLIDER.sliderValue >.2f)
        {
            shootPower = Mathf.Clamp(shootPower, 0.75f, 1.15f);
            isDrag = false;
            isSwiped = true;
            SwipeIt();
        }

    }
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            isSwiped = false;
            isDrag = true;
            nextSwipe = Time.time + 1;
            startPos = Input.GetTouch(0).position;
        }
        else
        {
            isDrag = false;
            endPos = Input.GetTouch(0).position;
            difference = endPos - startPos;
            if (!isSwiped && Global.CAN_SWIPE)
            {
                SwipeIt();
            }
        }
    }
    void SwipeIt()
    {
        // Swipes that rise less than 5% of the screen height are ignored.
        if (difference.y > 0.05 * Screen.height)
        {
            shootPower = 100 * difference.y / Screen.height / bestSwipe;
            shootPower = Mathf.Clamp(shootPower, 0.75f, 1.15f);

            // Works out to dx/w; for example, a 270-pixel swipe to the right on a 1080-pixel-wide
            // screen gives 0.25, which is then clamped to ±0.4.
            rightAngle = (Screen.width + difference.x) / Screen.width;
            rightAngle = rightAngle > 1 ? rightAngle - 1 : -1 + rightAngle;
            rightAngle = Mathf.Clamp(rightAngle, -0.4f, 0.4f);
            if (onSwipe != null && Global.CAN_SWIPE)
            {
                onSwipe(shootPower, rightAngle);
            }
        }
    }
}
