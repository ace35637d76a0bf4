/*
 * While a running player stays in this trigger, overrides its velocity on every physics step,
 * based on Forward and the sign of scale x.
 */
using UnityEngine;


public class Run_climbingScript : MonoBehaviour {
    public bool Forward = true;
	void OnTriggerStay2D (Collider2D collision)
	{
		if(collision.gameObject.CompareTag ("Player"))
		{
			
		    // With Forward, positive scale gets (6, 6) and negative gets (-1, -4); otherwise it is
		    // mirrored, with positive getting (1, -4) and negative (-6, 6).
		    if(Forward)
			{
				if(collision.GetComponent<PlayerController>().state == StateID.Run)
				{
					if(collision.transform.localScale.x > 0)
						{
                        
                           collision.GetComponent<Rigidbody2D>().velocity = new Vector2(6 , 6);
						
					}
						else{
                        
                             collision.GetComponent<Rigidbody2D>().velocity = new Vector2(-1 , -4);
					}
				}
				
			}else {
				if(collision.GetComponent<PlayerController>().state == StateID.Run)
                {
					if(collision.transform.localScale.x > 0)
					{
                        collision.GetComponent<Rigidbody2D>().velocity = new Vector2(1 , -4);
					}
					else
					{
                        collision.GetComponent<Rigidbody2D>().velocity = new Vector2(-6, 6);
					}
                }
			}
			

		}
	}

}
