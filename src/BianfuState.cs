/*
 * Kills one enemy once: DoDie grants 1 to 3 coins, shows a floating count on the UI and drops the
 * body on the "Dead" layer, and DieForce later pushes that body.
 */
using UnityEngine;
using BaseFramework;
using DG.Tweening;
using GameFramework;
public class BianfuState : EnemysControlScript {
	public BianfuState ( GameObject gam,bool canRelive=false) {
		currentGameObject = gam;
		this.canRelive = canRelive;
		if (null != currentGameObject) {
		}
	}

	/// <summary>
	/// base.DoDie runs before isdie is set because the base class reports the death for respawn
	/// only while isdie is still false.
	/// </summary>
	public override void DoDie(){
		base.DoDie();
		if(isdie)
		{
			return;
		}
		isdie=true;
		SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_trample,currentGameObject.transform.position,1f);

		int getCoinNum=UnityEngine.Random.Range(1,4);
		UiManager._instance.EatOneCons(1,getCoinNum);
		
		GameObject obj=EffectsPool._instance.GetCoinGetEffect (getCoinNum);
		if(obj!=null)
		{
			obj.SetActive(true);

			obj.transform.SetParent (GameObject.Find("Canvas").transform, false);
			
			// Screen position minus half the screen size is the offset from the canvas centre; on
			// a 1280x720 screen, screen point (800,500,0) gives (160,140,0).
			obj.transform.localPosition=Camera.main.WorldToScreenPoint(currentGameObject.transform.position)-new Vector3(Screen.width/2,Screen.height/2,0);
			obj.transform.DOLocalMoveY(100,1);
		}		
		
		
		if(currentGameObject.GetComponent<Rigidbody2D>())
		{
			CurrentRigidbody2D=currentGameObject.GetComponent<Rigidbody2D>();	
		}else{
			CurrentRigidbody2D=currentGameObject.AddComponent<Rigidbody2D>();
		}
		CurrentRigidbody2D.velocity=Vector2.zero;
		currentGameObject.layer=LayerMask.NameToLayer("Dead");

		foreach (Transform tra in currentGameObject.transform) {
			tra.gameObject.layer=currentGameObject.layer;
		}

		CurrentRigidbody2D.gravityScale=.3f;
	}
	
	public override void DieForce(float deadForceX,float deadForceY)
	{
		// Needs DoDie to have run first, since DoDie is what assigns CurrentRigidbody2D.
		CurrentRigidbody2D.AddForce(new Vector2(deadForceX,deadForceY));
	}
}
