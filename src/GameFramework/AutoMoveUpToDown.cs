/*
 * Makes a body hop on a physics-step schedule: every waitTime*60 FixedUpdate calls, while
 * canAddForce holds, it plays the jump animation and pushes upward. Once grounded with zero
 * vertical speed, it returns to the standby animation.
 */
using UnityEngine;

namespace GameFramework
{
	public class AutoMoveUpToDown:MonoBehaviour
	{
		public int waitTime = 2;
		public int groudH = 7;
		int upForce;
		int num;
		int wnum;

		Rigidbody2D body2D;

		Spine.Unity.SkeletonAnimation aka;

		StateController state;
		public bool canAddForce = true; 

		void Start ()
		{
			body2D = GetComponent<Rigidbody2D> ();
			num = 0;
			wnum = waitTime * 60;
			upForce = 19 * groudH;
			aka = transform.FindChild ("spine").GetComponent<Spine.Unity.SkeletonAnimation> ();
			state = GetComponent<StateController> ();


		}
		bool bol;

		void Update ()
		{
			if (state.grounded) {

				if (bol) {

					if (body2D.velocity.y == 0) {
						aka.state.SetAnimation (0, "standby", false);
						bol = false;
					}

				}

			}

		}


		void FixedUpdate ()
		{

			num++;
			if (num >= wnum) {
				if (canAddForce == true)
				{
					num = 0;
					(aka.state.SetAnimation(0, "jump", false)).TimeScale  = (1.5f);
					// With groudH 7 the push is 19*7*4 = 532 along up.
					body2D.AddForce (Vector3.up * upForce * 4);
					bol = true;
				}

			}

		}
	}
}
