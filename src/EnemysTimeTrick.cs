/*
 * Tracks one enemy for respawn: SetEnemy stores an inactive copy as a template, and CheckDie or
 * EnemyDie starts a countdown. Each Trick call subtracts the passed time until the countdown
 * reaches zero or below. A replacement is then built, and the old object and the template are
 * destroyed.
 */
using UnityEngine;

using GameFramework;

public class EnemysTimeTrick {

	public bool enemyIsDie;
	public GameObject EnemyGameObject;
	Vector3 relivePos;
	GameObject cloneGameObject;
	float reliveColdTime=10;

	public EnemysTimeTrick(){
		
	}

	public void Trick(float detaleTime)
	{
		if(enemyIsDie)
		{
			reliveColdTime-=detaleTime;
			if(reliveColdTime<=0)
			{
				EnemyRelive();
			}
		}
	}

	public void CheckDie()
	{
		enemyIsDie=true;
	}
	    	
	public void EnemyDie()
	{
		enemyIsDie=true;
	}
	
	public void SetEnemy(GameObject enemyGameObject)
	{
		EnemyGameObject=enemyGameObject;
		relivePos=enemyGameObject.transform.localPosition;

		// The copy captures the enemy as it is at registration, before any death changes it.
		cloneGameObject = Object.Instantiate (enemyGameObject);
		cloneGameObject.transform.SetParent(enemyGameObject.transform.parent);
		cloneGameObject.SetActive(false);
	}
	
	void EnemyRelive()
	{
		enemyIsDie=false;
		reliveColdTime=10;//reset the time
		
		// The template's name is the original name plus Unity's "(Clone)" suffix, so the substring
		// checks in HasOtherEnemy still match.
		GameObject back=HasOtherEnemy (cloneGameObject.name);
		back.transform.SetParent (cloneGameObject.transform.parent);
		back.transform.localPosition =cloneGameObject.transform.localPosition;
		back.SetActive(true);
		if(back.GetComponent<AutoMoveMonster>())
		{
			back.GetComponent<AutoMoveMonster>().enabled=true;
			back.GetComponent<AutoMoveMonster>().avoidHoles=true;
		}else{
			
		}
		
		

		Object.Destroy(EnemyGameObject);
		Object.Destroy (cloneGameObject);
	}

	void SetComponentTrue(AutoMoveMonster atu)
	{
		if(atu)
		{
			atu.enabled=true;
		}
	}

	GameObject HasOtherEnemy(string gameObject)
	{
		// Shells come back as a fresh Enemy_Nokonokoa prefab without its TriggerSnall child, and
		// Kuribo copies lose their child named "GameObject".
		if (gameObject.Contains("Nokonokoa_shell")) {
			GameObject obj=Resources.Load("FinishedObjects/Enemies/Enemy_Nokonokoa")as GameObject;
			GameObject childObj=Object.Instantiate(obj);
			Object.Destroy(childObj.transform.FindChild("TriggerSnall").gameObject);
			return childObj;
		}else if(gameObject.Contains("Enemy_Kuribo"))
		{
			GameObject obj=Object.Instantiate(cloneGameObject);
			Object.Destroy(obj.transform.FindChild("GameObject").gameObject);
			return obj;
		}

		return Object.Instantiate (cloneGameObject);
	}
}
