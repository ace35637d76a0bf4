/*
 * Looks up both cameras, the eagle, the camera background and the player by object name at start.
 * Both cameras are left active, with the main camera flagged as current.
 */
using UnityEngine;
using GameFramework;

public class CameraSwith : MonoBehaviour
{
    public GameObject MainCamera;
    public GameObject DeadCamera;
    public GameObject Eagle;
    public GameObject cameraBackGround;
    
    public PlayerController playerctrl;


    public bool isMainCamera = true;
    public bool useMainCamera = true;

    // Use this for initialization
    void Start()
    {
        Eagle = GameObject.Find("Eagle");
        playerctrl = GameObject.Find("Player").GetComponent<PlayerController>();
        MainCamera = GameObject.Find("Main Camera");
        DeadCamera = GameObject.Find("Dead Camera");
        // GameObject.Find returns null for a missing or inactive object, so each name here must
        // match an active object or Start throws.
        cameraBackGround = GameObject.Find("Main Camera").transform.FindChild("backGround").gameObject;
        MainCamera.SetActive(true);
        DeadCamera.SetActive(true);//必须一定是true的
        isMainCamera = true;
        useMainCamera = true;
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void swithToMainCamera()
    {
    }

    public void swithToDeadCamera()
    {

    }
}
