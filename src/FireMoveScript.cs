/*
 * Fire obstacle whose children spin forever and telescope along local X. They fold one step at a
 * time onto x = 0, then fan out again to 0.5 spacing. Each step starts when the first tween of the
 * previous step finishes. An object whose name contains "Spwan" is only a placeholder that swaps
 * itself for a Fire_Move prefab. HertPlayer is reached from child FireScript colliders.
 */
using DG.Tweening;
using UnityEngine;

public class FireMoveScript : MonoBehaviour {
    private float time = 0.5f;
    private int Minnum = 1;
    /// <summary>
    /// Picks the prefab suffix for a placeholder, e.g. 5 loads FinishedObjects/Fire_Move_5.
    /// </summary>
    public int NumForKe = 5;
    private int numMovex = 6;
    private bool canHurtPlayer = true;
	// Use this for initialization
	void Start () {
        if (gameObject.name.Contains("Spwan"))
        {
            GameObject go = Instantiate(Resources.Load("FinishedObjects/Fire_Move_" + NumForKe)) as GameObject;
            // SetParent with false keeps local values, so the copied local position and rotation
            // put the prefab where the placeholder stood.
            go.transform.SetParent(transform.parent,false);
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            Destroy(gameObject);
        }
        else
        {
            // Children must be named fire0 to fireN-1; with 5 children numMovex starts at 5, so
            // the first fold moves only fire4, to x = 1.5. With no children no tween starts and
            // the cycle never begins.
            numMovex = transform.childCount;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 359f), 1f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            }
            ChildToMoveX();
        }

    }
    /// <summary>
    /// Fold step: moves children from index numMovex-1 up to x = (numMovex-2)*0.5, then decrements;
    /// fir lets only the first finished tween start the next step, and a count of 1 hands over to
    /// unfolding.
    /// </summary>
    private void ChildToMoveX()
    {
        if(numMovex == Minnum)
        {
            ChildToMoveX2();
        }
        else
        {
            bool fir = true;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (i >= numMovex - 1)
                {
                    transform.FindChild("fire" + i).DOLocalMoveX((numMovex - 2) * 0.5f, time).OnComplete(() =>
                     {
                         if (fir)
                         {
                             ChildToMoveX();
                             fir = false;
                         }
                     }).SetEase(Ease.Linear);
                }
            }
            numMovex--;
        }
        
    }
    /// <summary>
    /// Unfold step: with 5 children it moves fire1-fire4 to 0.5, then fire2-fire4 to 1.0, and so on
    /// until fire4 reaches 2.0; at the full count it returns to folding, and fire0 never moves.
    /// </summary>
    private void ChildToMoveX2()
    {
        if (numMovex == transform.childCount)
        {
            ChildToMoveX();
        }
        else
        {
            bool fir = true;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (i > numMovex - 1)
                {
                    transform.FindChild("fire" + i).DOLocalMoveX(numMovex * 0.5f, time).OnComplete(() =>
                    {
                        if (fir)
                        {
                            ChildToMoveX2();
                            fir = false;
                        }
                    }).SetEase(Ease.Linear);
                }
            }
            numMovex++;
        }

    }
    /// <summary>
    /// Raises PlayerDie at most once per 0.3 s; hits inside that window are ignored until the
    /// Invoke sets the flag back.
    /// </summary>
    public void HertPlayer()
    {
        if (canHurtPlayer)
        {
            BaseFramework.EventManager.TriggerEvent("PlayerDie", null);
            canHurtPlayer = false;
            Invoke("PlayerBecomeCanHert", 0.3f);
        }
    }
    private void PlayerBecomeCanHert()
    {
        canHurtPlayer = true;
    }
}
