/*
 * Moves the object sideways with the A and D keys and caches its Rigidbody2D.
 */
using UnityEngine;

public class TestPlayer : MonoBehaviour {
	public  Rigidbody2D   rigidbody;
	void Start () {
		rigidbody = GetComponent<Rigidbody2D>();
	}
	
	void FixedUpdate() {


	}
	void Update () {
		 if (Input.GetKey(KeyCode.A))
        {
            // Scaling by deltaTime gives 5 units per second, which is about 0.083 units per frame
            // at 60 fps.
            transform.Translate(Vector3.left * Time.deltaTime * 5.0f);
            
        }

        if (Input.GetKey(KeyCode.D))
        {
            transform.Translate(Vector3.right * Time.deltaTime *5.0f);

        }
	}
	private void TestJson()
	{}
	

}
