/*
 * Base class for the plain C# enemy state objects: DoDie reports a respawnable enemy's first death
 * to EnemysTimeMaker, and DieForce does nothing by default.
 */
using UnityEngine;

public class EnemysControlScript {	
	protected GameObject currentGameObject;
	protected Rigidbody2D CurrentRigidbody2D;
	protected bool canRelive;
	protected bool isdie;//防止重复执行死亡方法 代表怪物已经被踩
	public EnemysControlScript()
	{
	}
	
	public virtual void DoDie(){
		if(canRelive&&!isdie)
		{
			EnemysTimeMaker._Instance.CheckDie(currentGameObject);
		}
	}

	public virtual void DieForce(float deadForceX,float deadForceY)
	{

	}
}
