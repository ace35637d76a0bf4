/*
 * Builds the state object for an enemy from a substring of its GameObject name and registers the
 * object with EnemysTimeMaker for respawn tracking; the respawn flag comes from the saved level.
 */
using UnityEngine;

public class CommonEnemy {

	static bool canrelive=true;//留给模式二设置是否复活
	public EnemysControlScript GetEnemyContent (GameObject currentGameObject) {
		// The saved value must start with an integer before any comma: "4,2" gives 4 and enables
		// respawn, "2,5" disables it, and anything else makes int.Parse throw.
		string level=PlayerPrefs.GetString("currentlevel");//remeber the level
		if(int.Parse(level.Split(',')[0])>=3)
		{
			canrelive=true;
		}else{
			canrelive=false;
		}
		
		EnemysControlScript back=null;
		// The first matching substring wins, and a name that matches none returns null but is
		// still registered below.
		if (currentGameObject.name.Contains("Enemy_Nokonokoa")) {
			back = new Nokonokoastates (currentGameObject,false);
		} else if (currentGameObject.name.Contains("Enemy_Togezo")) {
			back = new Togezostates (currentGameObject,canrelive);
		} else if (currentGameObject.name.Contains("Enemy_Kuribo")) {
			back = new Kuribostates (currentGameObject,canrelive);
		} else if (currentGameObject.name.Contains("Enemy_huangfeng")) {
			back = new Huangfengstates (currentGameObject,canrelive);
		} else if (currentGameObject.name.Contains("Enemy_Frog")) {
			back = new Frogstates (currentGameObject,canrelive);
		} else if (currentGameObject.name.Contains("Nokonokoa_shell")) {
			back = new Nokonokoa_shellstates (currentGameObject,canrelive);
		} else if (currentGameObject.name.Contains("Enemy_BlackPakkun")) {
			back = new xianrenzhang (currentGameObject);
		} else if (currentGameObject.name.Contains("Bianfu")) {
			back = new BianfuState(currentGameObject,canrelive);
		}else  if(currentGameObject.name.Contains("Enemy_KillerBlack")) {
			back = new KillerBlack (currentGameObject);
		}

		EnemysTimeMaker._Instance.InJuctEnemys (currentGameObject);
		return back;
	}
}
