/*
 * Moves a pooled player shot and returns it to BulletPool. bulletFly sets a fixed horizontal
 * speed, and OnEnable marks the spawn time. A hit on a monster returns the shot at once. Hitting
 * ground or a wall, or leaving the screen, stops it, plays the Spine_Shoot clip, and returns it
 * half a second later.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;
using Spine;
using Spine.Unity.Modules;


public class playerBullet : MonoBehaviour {
	private float startTime;
	void Start () {
		
	}
	void OnEnable(){
		startTime = Time.time;
	}
	void Update () {
		if(BulletPool._instance == null)
			return;
		if(BulletPool._instance.isDestroying)
			return;
		// The shot goes back to the pool once its screen x falls outside zero to Screen.width.
		// Setting the shared isDestroying flag makes every shot skip this check while the flag is
		// set.
		float screenX = Camera.main.WorldToScreenPoint(transform.position).x;
		if(screenX<0 || screenX>Screen.width){
			DlayDestroyBullet();
			BulletPool._instance.isDestroying = true;
		}
	}
	public void bulletFly(bool isRightDirection){
		if(isRightDirection){
			GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
		}else{
			GetComponent<Rigidbody2D>().velocity = new Vector2(-20, 0);
		}
	}
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.layer == LayerMask.NameToLayer("Monster") || other.gameObject.layer == LayerMask.NameToLayer("Dead")){
			EventInfo info = new EventInfo();
			info.eventObject = other.gameObject;
			// A hit on the "AttackPart" child reports its parent and fires no event. Any other
			// monster collider fires HitByJumpHard.
			if(other.gameObject.name == "AttackPart"){
				info.eventObject = other.transform.parent.gameObject;
			}else{
				EventManager.TriggerEvent("HitByJumpHard", info);
			}
			BulletPool._instance.DestroyBullet(this.transform.gameObject, true);
		}
		else if(other.gameObject.layer == LayerMask.NameToLayer("GroundAndWall")){
			DlayDestroyBullet();
		}
	}
	private void DlayDestroyBullet(){
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		TrackEntry entry = GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "Spine_Shoot", false);
		// Ends the track where the clip ends, so it is not held.
		entry.trackEnd = entry.AnimationEnd;
		StartCoroutine(DespawnBullet(entry));
	}
	IEnumerator DespawnBullet(TrackEntry entry){
		yield return new WaitForSeconds(.5f);
		// Clears track 0 so a reused shot starts with no animation.
		GetComponent<Spine.Unity.SkeletonAnimation>().state.SetEmptyAnimation(0,0);
		BulletPool._instance.DestroyBullet(this.transform.gameObject, false);
	}
}
