/*
 * Each LateUpdate, eases the camera so the target moves toward the viewport centre.
 */
using UnityEngine;   
   
public class SmoothCamera2D : MonoBehaviour   
{   
    public Transform target;   
    public float dampTime = 0.15f;
    public bool isMove = false;
   
    /// <summary>
    /// SmoothDamp keeps its speed across frames here, so it must persist.
    /// </summary>
    private Vector3 velocity = Vector3.zero;   
   
    void Start()   
    {    
    }   
   
    void LateUpdate ()   
    {   
        if (target)   
        {      
            Vector3 point = Camera.main.WorldToViewportPoint(target.position);   
            // Gives the world offset from the view centre, at the target's depth, to the target.
            // For example, a target 3 units right gives a delta of (3,0,0).
            Vector3 delta = target.position - Camera.main.ViewportToWorldPoint(new Vector3(.5f, .5f, point.z));    
            Vector3 destination = transform.position + delta;   
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);     
        }   
    }   
}  
