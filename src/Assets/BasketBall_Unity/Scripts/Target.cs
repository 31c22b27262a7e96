/*
 * Registers this transform in Awake as the shared hoop target, before the Start methods that read
 * Global.TARGET.
 */
using UnityEngine;

public class Target : MonoBehaviour
{  
    void Awake()
    {
        Global.TARGET = transform;
    }
}
