/*
 * Tracks what happens to each pooled ball. When the ball enters a trigger tagged Net, it counts a
 * basket, raises the shared score and the per-mode high scores, and asks the player to move. When
 * a ball that has not scored first hits the floor, it costs a ball in lives mode or ends the game
 * in miss mode. Static fields carry the score, the balls left and shot readiness between scripts.
 * OnSpawned clears the per-ball flags so a reused pooled ball starts fresh, and each ball despawns
 * one second after it first touches the floor.
 */
using UnityEngine;
using System.Collections;

public class BallScript : MonoBehaviour
{
    /// <summary>
    /// Score for the current run; LevelManager shows it outside lives mode and UIManager sets it
    /// back to zero on restart or menu.
    /// </summary>
    public static int scoreCount;

    public static int LevelNumber = 1;

    public static bool isReady = true;

    /// <summary>
    /// Starts at 5 and drops by one for each missed ball in lives mode; reaching 0 ends the game.
    /// </summary>
    public static int BallLeft = 5;

    public static BallScript instance;

    bool isCollidedToFloor;

    private bool basket;


    public GameObject ParticleEffect;
    public bool flag = true;

    void Start()
    {
        instance = this;
    }

    void Update()
    {

    }


    /// <summary>
    /// Clears the per-ball flags so a recycled ball does not keep an earlier basket or floor hit.
    /// </summary>
    void OnSpawned()
    {
        flag = true;
        isCollidedToFloor = false;
        basket = false;

    }

    void OnCollisionEnter(Collision collision)
    {
        // Any collision re-arms shooting, so BasketBallPlayer2.OnSwipe accepts the next swipe.
        isReady = true;
        // The isCollidedToFloor guard makes only the first floor hit count, so a bouncing ball
        // loses at most one life and schedules one despawn.
        if (collision.collider.CompareTag("Floor") && !isCollidedToFloor)
        {
            if (!basket)
            {
                if (PlayerPrefs.GetString("LivesRemain") == "Selected")
                {                    
                    BallLeft--;
                }
                if(PlayerPrefs.GetString("UmissUloose") == "Selected")
                {
                    BasketBallPlayer2.isGameOver = true;
                }
                
                // Example: with 1 ball left, a miss in lives mode takes BallLeft to 0 and sets the
                // game-over flag that UIManager polls.
                if (BallLeft == 0)
                {
                    BasketBallPlayer2.isGameOver = true;
                }
            }
            isCollidedToFloor = true;

            StartCoroutine(DestroyBall(1.0f));
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Net"))
        {
            GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playHitSound();
            BasketBallPlayer2.instance.changePlayerPos = true;
            Instantiate(ParticleEffect, transform.position, transform.rotation);
            basket = true;
         
            scoreCount++;

            // Each mode keeps its own best score under its own key, and a key is written only when
            // this run's score beats the stored value.
            int HighScore = 0;
            if (PlayerPrefs.GetString("UmissUloose") == "Selected")
            {
                HighScore = PlayerPrefs.GetInt("textMiss", 0);
                if (HighScore < scoreCount)
                {
                    PlayerPrefs.SetInt("textMiss", scoreCount);
                }
            }
            if (PlayerPrefs.GetString("UnderMin") == "Selected")
            {
                HighScore = PlayerPrefs.GetInt("textUnder", 0);
                if (HighScore < scoreCount)
                {
                    PlayerPrefs.SetInt("textUnder", scoreCount);
                }
            }
            if (PlayerPrefs.GetString("LivesRemain") == "Selected")
            {
                HighScore = PlayerPrefs.GetInt("textLives", 0);
                if (HighScore < scoreCount)
                {
                    PlayerPrefs.SetInt("textLives", scoreCount);
                }
            }
            PlayerPrefs.Save();

            if (PlayerPrefs.GetString("Tutorial") == "Selected")
            {
                // An equality test, so the tutorial finishes exactly when the 20th basket is
                // scored.
                if (scoreCount == 20)
                {                    
                    UIManager.TutorialComplete = true;
                    
                }
            }            
        }
    }
    IEnumerator DestroyBall(float time)
    {
        yield return new WaitForSeconds(time);
        PoolManager.Pools["Ball"].Despawn(transform);
    }
}
