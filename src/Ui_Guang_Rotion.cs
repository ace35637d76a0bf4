/*
 * Spins the attached UI object around Z at speed degrees per second; isshunshizhen reverses the
 * direction once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ui_Guang_Rotion : MonoBehaviour
{
    public bool isshunshizhen;

    Image img;

    public float speed = 20;


    void Start()
    {
        img = GetComponent<Image>();
        if (isshunshizhen)
        {
            speed = speed*-1;
        }
    }


    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, speed * Time.fixedDeltaTime));

    }
}
