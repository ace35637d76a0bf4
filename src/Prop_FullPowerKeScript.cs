/*
 * Replaces this object with a FullPowerProp instance at the same position and under the same
 * parent, then destroys itself. Yielding a plain object delays the swap by one frame.
 */
using UnityEngine;
using System.Collections;

public class Prop_FullPowerKeScript : MonoBehaviour
{
    private GameObject objs;  // Use this for initialization
    void Start()
    {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {
        objs = Resources.Load("FinishedObjects/FullPowerProp") as GameObject;

        yield return objs;

        GameObject Enemy_KillerBlack = Instantiate(objs);
        // Passing false keeps local values, but the next line sets the world position anyway.
        Enemy_KillerBlack.transform.SetParent(this.transform.parent, false);
        Enemy_KillerBlack.transform.position = this.transform.position;
        Enemy_KillerBlack.name = "FullPowerProp";
        Destroy(this.gameObject);
    }
}
