/*
 * Turns a block into a one-time bonus box. When a PlayerHead or Bullet trigger enters, it picks a
 * reward by weighted random draw, spawns it one unit above, parents it to the block and never
 * spawns again. An eagle result freezes the time scale. Update then flies the eagle in unscaled
 * time toward a fixed screen point, where it adds to the eagle counters, destroys the eagle and
 * restores the time scale to 1.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;
using GameFramework;
using DG.Tweening;

namespace GameFramework
{
public class BlockBonus : MonoBehaviour {
	public GameObject[] Bonuses;
	public GameObject eagle;
    public GameObject mushroom;

    public GameObject hp;
    public int coinRate = 7;
    public int midCoinRate = 7;
    public int bigCoinRate = 7;
    public int eagleRate = 1;
    public int mushroomRate;
    public int hpRate;

    public float WiteTime = 0.8f;

    bool isBoundBlock = false;
	bool boxMove = false;
	float tpy;
	string isFireToPlay = "normal";
    bool isEagle = false;
	float py = 1.6f;
	int sumRate;
	GameObject GO;
	int ID;
	void Start () {
		tpy = transform.localPosition.y;
		// Prefabs are loaded from Resources at start, overwriting inspector values, and Bonuses
		// needs at least three slots.
		Bonuses[0] = Resources.Load ("FinishedObjects/Coin") as GameObject;
		Bonuses[1] = Resources.Load ("FinishedObjects/middleCons") as GameObject;
		Bonuses[2] = Resources.Load ("UI_Items/bigCons") as GameObject;
		eagle = Resources.Load ("UI_Items/eagleBonus") as GameObject;
        mushroom = Resources.Load ("FinishedObjects/Mushroom") as GameObject;
        hp = Resources.Load ("FinishedObjects/HP") as GameObject;
        // Total weight of all six outcomes; the draw picks a whole number from 1 to this total.
        sumRate = coinRate + midCoinRate + bigCoinRate + eagleRate + mushroomRate + hpRate;
        
	}


	void Update () {

		if(GO == null)
		return;

		if(isEagle)
			GoToTop();

		if(ID == 4){

		}
		
	}
	void SpawnRandomBonus () {
		

		if (isBoundBlock) {
			return;
		}

		//随机当前概率
		int bonusRate = Random.Range (1, sumRate + 1);
		// Thresholds are cumulative. With default rates 7, 7, 7, 1, 0, 0 (sum 22), draws 1 to 7
		// give a coin, 8 to 14 a middle coin, 15 to 21 a big coin, and 22 the eagle.
		if (bonusRate <= coinRate) {
			ID = 0;
			isEagle = false;
		} 
		else if (bonusRate <= (coinRate + midCoinRate)) {

			ID = 1;
			isEagle = false;
		} 
		else if (bonusRate <= (coinRate + midCoinRate + bigCoinRate)) {

			ID = 2;
			isEagle = false;
		} 

		else if (bonusRate <= (coinRate + midCoinRate + bigCoinRate + eagleRate)) {

			ID = 3;
			isEagle = true;
			// The game stays frozen while the eagle flies; GoToTop moves it with unscaled time and
			// later restores the scale.
			Time.timeScale = 0;
		}

		else if (bonusRate <= coinRate + midCoinRate + bigCoinRate + eagleRate + mushroomRate) {

			ID = 4;
			isEagle = false;
		}
		else {
            ID = 5;
        }

		if (ID == 3) {
			GO = Instantiate (eagle);
            GO.transform.position = transform.position + new Vector3(0, 1f, 0);
        } 
		else if(ID == 4){
            GO = Instantiate (mushroom);
            GO.transform.position = transform.position + new Vector3(0, 1f, 0);
        }
        else if (ID == 5)
        {
            GO = Instantiate(hp);
            GO.transform.position = transform.position + new Vector3(0, 1f, 0);
        }
        else {

			GO = Instantiate(Bonuses[ID]);
            GO.transform.position = transform.position + new Vector3(0, 1f, 0);
        }
        GO.transform.SetParent(transform);
        // Once set, this makes later hits return early, so each block gives one reward.
        isBoundBlock = true;
        boxMove = true;
	}
		
	void OnCollisionEnter2D(Collision2D collision){}
	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag == "Player") {
		
		}
	}
	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "PlayerHead") {
			SpawnRandomBonus ();
		} else if (other.gameObject.tag == "Bullet") {
			SpawnRandomBonus ();
		}
	}

	IEnumerator GoToPlayer(){

		yield return new WaitForSeconds(0.1f);

		if(GO!=null){
			float d = Vector3.Distance (GO.transform.position, GameController.Instance.PlayerController.transform.position);

			if(d < Singleton<GameManager>.GetInstance().gameInformation.MagnetRange){
				Vector3 v = GameController.Instance.PlayerController.transform.position - GO.transform.position;
				GO.transform.position += v.normalized * Time.unscaledDeltaTime * 10;
			}
		}
	}

	void GoToTop(){

		if(GO != null){

			// A fixed screen-pixel target, converted to world space at depth 0 through the main
			// camera.
			Vector3 topPosition = Camera.main.ScreenToWorldPoint (new Vector3 (330, 1720, 0));
			float d = Vector3.Distance (GO.transform.position, topPosition);

			Vector3 v = topPosition - GO.transform.position;

			// Moves 15 units per real second, unaffected by the frozen time scale.
			GO.transform.position += v.normalized * Time.unscaledDeltaTime * 15;

			// Arrival within 0.5 units credits one eagle to both counters and refreshes the
			// on-screen text.
			if(d < 0.5f){
				PlayingPanenScript._instance.hasEnglesNumbers += 1;
				UiManager.engles += 1;
				PlayingPanenScript._instance.text_engles.text = PlayingPanenScript._instance.hasEnglesNumbers.ToString();
				GameObjectUtil.Destroy(GO);
				Time.timeScale = 1f;
			}

		}
	}

}
}
