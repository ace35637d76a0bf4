/*
 * Loads the BlockStand3 1 prefab from Resources, places a renamed copy at this spawner's position
 * and rotation, then destroys the spawner a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawnbigjump : MonoBehaviour {
    GameObject objs;
    // Use this for initialization
    void Start() {
        StartCoroutine(Spawn());
    }



    IEnumerator Spawn() {
        
        objs = Resources.Load("FinishedObjects/BlockStand3 1") as GameObject;
        yield return objs;
        GameObject BlockStand = Instantiate(objs);
        BlockStand.transform.position = transform.position;
        BlockStand.transform.rotation = transform.rotation;
        BlockStand.name = "BlockStand3 1";


        yield return BlockStand;
        Destroy(gameObject);


    }
}
