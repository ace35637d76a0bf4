/*
 * Spinning fire obstacle: each child turns 359 degrees every 1.5 s and the whole object turns 360
 * degrees every 3.5 s, both looping forever. Any collision with a Player-tagged object raises
 * PlayerDie. A "Spwan" placeholder is swapped for the Fire_Rotation prefab that numForKe selects.
 */
using DG.Tweening;
using UnityEngine;

public class FireRotationScript : MonoBehaviour {
    private Tweener tweener;
    public int numForKe = 5;
	// Use this for initialization
	void Start () {
        if (gameObject.name.Contains("Spwan"))
        {
            GameObject go = Instantiate(Resources.Load("FinishedObjects/Fire_Rotation_" + numForKe)) as GameObject;
            go.transform.SetParent(transform.parent,false);
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            Destroy(gameObject);
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 359f), 1.5f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            }
            tweener = transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 3.5f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);

        }

    }
	
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            BaseFramework.EventManager.TriggerEvent("PlayerDie", null);
        }
    }
}
