/*
 * Plays the camera's "shake" animation on request; RequireComponent makes sure an Animator is
 * present for Awake to cache.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class QTECamera : MonoBehaviour {

    private Animator animator;
    
    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    /// <summary>
    /// 摄像机抖动
    /// </summary>
    public void Shake()
    {        
        // Layer -1 with a normalized time of 0 restarts the shake from its start even while it is
        // playing.
        animator.Play("shake",-1,0);
    }
}
