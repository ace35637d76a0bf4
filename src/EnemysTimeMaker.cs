/*
 * Keeps one EnemysTimeTrick for each registered enemy and advances every tracker twice a second,
 * so dead enemies respawn once their countdown runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
public class EnemysTimeMaker : MonoBehaviour {
	
	EnemysTimeTrick enemysTimeTrick;
	private static EnemysTimeMaker _instance =null;
	Dictionary<string,EnemysTimeTrick>enemsDictionary =new  Dictionary<string, EnemysTimeTrick>();
	float updateTime=.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Looked up lazily with FindObjectOfType, so the scene must contain an EnemysTimeMaker.
	/// </summary>
	public static EnemysTimeMaker _Instance
	{
		get {			
			if (_instance==null) {
				_instance = FindObjectOfType(typeof(EnemysTimeMaker))as EnemysTimeMaker;
			}			
			return _instance;
		}
	}

	void Update()
	{
		updateTime-=Time.deltaTime;
		if(updateTime>=0)
		{return;}
		// The value is reset before the call, so each tracker always receives 0.5 rather than the
		// measured elapsed time; a 10-second countdown therefore takes 20 ticks.
		updateTime=0.5f;
		foreach (EnemysTimeTrick item in enemsDictionary.Values) {	
			if(item!=null)
			{
				item.Trick(updateTime);
			}		
		}
	}

	public void  CheckDie(GameObject enemyGameObject)
	{		
		foreach (string key in enemsDictionary.Keys) {
			if(enemsDictionary[key]!=null&&enemsDictionary[key].EnemyGameObject==enemyGameObject)
			{
				enemsDictionary[key].CheckDie();
			}
		}
	}
	
	public  void InJuctEnemys(GameObject enemyGameObject)
	{
		// The key joins name, position, instance ID and hash, so registering the same object twice
		// at the same position is ignored.
		string keyString=enemyGameObject.name+enemyGameObject.transform.position+enemyGameObject.GetInstanceID()+enemyGameObject.GetHashCode();
		if(!enemsDictionary.ContainsKey (keyString))
		{
			EnemysTimeTrick tick =new EnemysTimeTrick();
			tick.SetEnemy (enemyGameObject);
			enemsDictionary.Add (keyString,tick);
		}else{

		}


	}


}
