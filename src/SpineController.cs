/*
 * Switches skeletal animations among the SkeletonAnimation children gathered in Awake. SetAnimator
 * plays a clip on the child at index zu and shows only that child's mesh, while AddAnimator queues
 * a follow-up clip after a delay. Either one can run a callback when its entry ends.
 */
using Spine.Unity;
using UnityEngine;

public class SpineController : MonoBehaviour
{
    private SkeletonAnimation [] skans;

    private int run;
    private int slider =1;
    private void Awake()
    {
        skans = this.GetComponentsInChildren<SkeletonAnimation>();
    }

    public void SetAnimator(string str,bool loop,float speed=1,int zu=0,System.Action callbac=null,int index=0)
    {
        skans[zu].state.TimeScale = speed;
        var entry = skans[zu].state.SetAnimation(index, str, loop);
        // On track 1 the entry is set to end after one pass of the clip, and its End handler then
        // clears track 1 on the first child, skans[0], whatever zu was.
        if(index == 1)
            entry.trackEnd = entry.AnimationEnd;
        entry.End += delegate { 
            if (index == 1)
            {
                skans[0].state.ClearTrack(1);
            }
            if (callbac != null)
            {
                callbac();
            }
        };
        // Only the chosen child's MeshRenderer stays enabled, so just one skeleton is visible at a
        // time.
        for (int k = 0; k < skans.Length; k++)
        {
            if (k != zu)
            {
                skans[k].gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
            else
            {
                skans[k].gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    public void AddAnimator(string str, bool loop, float speed, int zu,int delay,System.Action callback,int index=0)
    {
        var entry = skans[zu].state.AddAnimation(index, str, loop,delay);
        entry.TimeScale = speed;
        entry.End+=delegate{
            if (callback != null)
            {
                callback();
            }
        };
    }
}
