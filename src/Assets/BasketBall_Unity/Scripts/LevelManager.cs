/*
 * Spawns the first ball from the pool in Awake, which BasketBallPlayer2.Start takes as its held
 * ball. Each frame it updates the HUD: in timed mode, a countdown of timer seconds from start time
 * t that ends the game once; and a counter showing balls left in lives mode or the score
 * otherwise.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public TextMesh BallLeft;
    public TextMesh TimerControl;
    public static float timer;
    public static float t;
    public static Transform currentBall;
    public Transform ballRef;
    bool onetime;

    void Awake()
    {
        onetime = true;
        currentBall = PoolManager.Pools["Ball"].Spawn(ballRef, Vector3.zero, Quaternion.identity);
    }
    void Update()
    {
        if (PlayerPrefs.GetString("UnderMin") == "Selected")
        {
            if (Time.time - t < timer)
            {
                // Example: with timer 60 and 12.7 s elapsed, 47.3 truncates to "47".
                TimerControl.text = ((int)(timer - (Time.time - t))).ToString();
            }

        }
        if (Time.time - t >= timer && PlayerPrefs.GetString("UnderMin") == "Selected" && onetime)
        {
            // onetime raises game over only once per scene load, even though the condition stays
            // true afterwards.
            onetime = false;            
            BasketBallPlayer2.isGameOver = true;
        }

        if (PlayerPrefs.GetString("LivesRemain") == "Selected")
        {
            BallLeft.text = (BallScript.BallLeft).ToString();
        }
        else
        {
            BallLeft.text = (BallScript.scoreCount).ToString();
        }
    }
    
}
