/*
 * Drives the shooter. A swipe from TouchInput is accepted only while BallScript.isReady is set; it
 * starts the aim animation, releases the held ball after 0.3 seconds with a computed launch
 * velocity, and spawns a fresh held ball from the pool one second after the shot. While isParented
 * is true, Update pins the current ball to the hand point every frame; Detach clears that flag so
 * physics takes over. After a basket, BallScript sets changePlayerPos, and the next Update moves
 * the player to the next of five spots and re-seats the camera.
 */
using UnityEngine;
using System.Collections;

public class BasketBallPlayer2 : MonoBehaviour
{
    public Transform initialBallTransform;
    Transform currentBall;
    public Transform Target;
    public static BasketBallPlayer2 instance;
    /// <summary>
    /// Shared game-over flag: BallScript and LevelManager set it, and UIManager reads and clears
    /// it.
    /// </summary>
    public static bool isGameOver = false;
    public bool changePlayerPos = false;

    public Transform[] BBPlayerPositions;

    /// <summary>
    /// Cycles through 0 to 4 and indexes BBPlayerPositions, so that array needs at least five
    /// entries.
    /// </summary>
    int difficultyIncrementor;
    Animation playerAnimation;
    
    public UISlider powerSlider;

    public Transform ballRef;

    float shootPower, rightAngle;

    bool isParented = true;

    void Start()
    {
        BallScript.isReady = true;
        currentBall = LevelManager.currentBall;
        changePlayerPos = true;
        instance = this;
        isGameOver = false;
        Global.POWER_SLIDER = powerSlider;
    }
    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled player stops receiving swipes.
        TouchInput.onSwipe += OnSwipe;
    }
    void OnDisable()
    {
        TouchInput.onSwipe -= OnSwipe;
    }
    void Update()
    {
        if(changePlayerPos)
        {
            // After a spot is used, the spot itself is shifted so the next visit to that index
            // lands elsewhere: index 0 moves 1 unit back along its own z axis, odd indices move
            // 2.5 right, and the others move 2.5 left.
            transform.position = BBPlayerPositions[difficultyIncrementor].position;
            if (difficultyIncrementor == 0)
            {
                BBPlayerPositions[difficultyIncrementor].Translate(0, 0, -1);
            }
            else if(difficultyIncrementor%2!=0)
            {
                BBPlayerPositions[difficultyIncrementor].Translate(2.5f, 0, 0);
            }
            else
            {
                BBPlayerPositions[difficultyIncrementor].Translate(-2.5f, 0, 0);
            }
            
            difficultyIncrementor++;
            if(difficultyIncrementor ==5)
            {
                difficultyIncrementor = 0;
            }

            changePlayerPos = false;

            // The camera is anchored 7 units above the player's new position; MyCamera.Reset then
            // offsets it behind that point.
            MyCamera.instance.Reset(new Vector3(transform.position.x, transform.position.y + 7, transform.position.z));
        }

        transform.LookAt(Target);

        if (!isParented)
            return;

        // Holds the kinematic ball at the hand point until Detach runs.
        currentBall.position = initialBallTransform.position;

    }

    /// <summary>
    /// Starts from the given angle, lowers it by how far power strays from 1 and by the side angle,
    /// then clamps it to 45–50 degrees. Example: power 1.1 with side 0 gives 50 − 5 = 45, minus 20
    /// = 25 for being outside 0.95–1.03, then clamped back to 45.
    /// </summary>
    Vector3 GetVelocity(Transform currentTransform, Transform target, float angle)
    {
        float powerAngle = angle * Mathf.Abs(shootPower - 1);

        Vector3 targetDirection = target.position - currentTransform.position;
        float distanceToTarget = targetDirection.magnitude;

        angle -= powerAngle;

        angle -= angle * Mathf.Abs(rightAngle);

        if (shootPower > 1.03f || shootPower < 0.95f)
        {
            angle -= 20;
        }

        angle = Mathf.Clamp(angle, 45, 50);

        float heightTarget = targetDirection.y + 0.3f;

        float angleInRadians = angle * Mathf.Deg2Rad;

        // Raises the aim above the target: distance is stretched by the target height plus 0.3
        // over tan(angle), and the direction's y becomes that distance times tan(angle).
        distanceToTarget += heightTarget / Mathf.Tan(angleInRadians);

        targetDirection.y = distanceToTarget * Mathf.Tan(angleInRadians);

        if (rightAngle > 0.1 || rightAngle < -0.1)
        {
            if (targetDirection.x > 1 || targetDirection.x < -1)
            {
                // For a target more than one unit off to the side, the sideways part is scaled by
                // half the side angle, with the sign set by which side of x = 0 the ball is on;
                // otherwise a flat 6 × rightAngle is added.
                targetDirection.x += currentTransform.position.x > 0 ? targetDirection.x * -rightAngle * 0.5f : targetDirection.x * rightAngle * 0.5f;
            }
            else
            {
                targetDirection.x += 6 * rightAngle;
            }           
        }

        // Projectile range formula v = sqrt(d·|g| / sin 2θ); at 45° sin 2θ is 1, so with d = 10
        // and gravity −9.81, v ≈ 9.9.
        float velocityMagnitude = Mathf.Sqrt((Mathf.Abs(distanceToTarget * Physics.gravity.y)) / (Mathf.Sin(2 * angleInRadians)));

        if (angle > 45)
        {
            // Angles above 45 add a little speed: at 50 degrees, 50/45 − 0.75 ≈ 0.36.
            velocityMagnitude += angle / 45 - 0.75f;
        }

        // Outside the 0.9–1.08 band, speed changes by 40% of the deviation; inside it, by only 5%.
        // Example: power 1.15 gives +6%, and 0.75 gives −10%.
        if (shootPower > 1.08f || shootPower < 0.9f)
        {
            velocityMagnitude += velocityMagnitude * 0.4f * (shootPower - 1f);
        }
        else
        {
            velocityMagnitude += velocityMagnitude * 0.05f * (shootPower - 1f);
        }
        return velocityMagnitude * targetDirection.normalized;
    }

    void ShootTheBall(float shootPower, float rightAngle)
    {
        // Swiping stays off until GenerateBall turns it back on one second later.
        Global.CAN_SWIPE = false;
        this.shootPower = shootPower;
        this.rightAngle = rightAngle;
        GetComponent<Animator>().SetBool("takeAim",true);
        StartCoroutine(Detach());
        MyCamera.instance.Follow();
        // Invoke works by method name, so this string must match GenerateBall.
        Invoke("GenerateBall", 1);
    }
    void GenerateBall()
    {
        GetComponent<Animator>().SetBool("takeAim", false);
        Global.CAN_SWIPE = true;
        Transform newObj = PoolManager.Pools["Ball"].Spawn(ballRef, initialBallTransform.position, Quaternion.identity);
        isParented = true;
        currentBall = newObj;
        currentBall.rigidbody.isKinematic = true;
        currentBall.position = initialBallTransform.position;
        MyCamera.instance.Reset(new Vector3(transform.position.x, transform.position.y + 7, transform.position.z));
    }
    void OnSwipe(float shootPower, float rightAngle)
    {
        if (BallScript.isReady == true)
        {
            ShootTheBall(shootPower, rightAngle);
            Global.CAN_SWIPE = false;
            BallScript.isReady = false;
        }
    }
    /// <summary>
    /// Waits 0.3 s after aiming starts, then hands the ball to physics 6 units above the player and
    /// gives it a launch velocity and spin.
    /// </summary>
    public IEnumerator Detach()
    {
        yield return new WaitForSeconds(0.3f);
        isParented = false;
        currentBall.rigidbody.isKinematic = false;
        currentBall.position = transform.position + transform.forward * 0.25f + transform.up * 6 ;
        // Uses a base angle of 50 degrees; GetVelocity reads the shootPower and rightAngle that
        // ShootTheBall stored.
        currentBall.rigidbody.velocity = GetVelocity(currentBall, Global.TARGET, 50);
        currentBall.rigidbody.AddTorque(-1, 0, -1, ForceMode.Impulse);

    }
}
