/*
 * Wraps an Animator with three trigger calls, Idle, TakeAim and Shoot, whose hashes are computed
 * in Start. The Animator is kept in a static field, and Instance points to the last object that
 * ran Awake.
 */
using UnityEngine;

public class Test : MonoBehaviour {


    public static Test Instance;

    private static Animator thisAnimator;
    int Idle;
    int takeAim;
    int Shoot ;
	// Use this for initialization
	void Awake () {
        Instance = this;
        thisAnimator = GetComponent<Animator>();      	
    }

    void Start()
    {
        // The hashes are set in Start, so a trigger call made before Start passes the field's
        // default of 0.
        Idle = Animator.StringToHash("Idle");
        takeAim = Animator.StringToHash("TakeAim");
        Shoot = Animator.StringToHash("Shoot");
    }
	
	// Update is called once per frame
	void Update () {
	

	}


    public void OnIdle()
    {
        thisAnimator.SetTrigger(Idle);
    }
    public void OnTakeAim()
    {
        thisAnimator.SetTrigger(takeAim);
    }
    public void OnShoot()
    {
        thisAnimator.SetTrigger(Shoot);
    }



}
