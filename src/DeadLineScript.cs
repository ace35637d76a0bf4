/*
 * Declares a component with no behaviour beyond an empty constructor.
 */
using UnityEngine;
using GameFramework;
public class DeadLineScript : MonoBehaviour {
	public DeadLineScript (){
	}

}
