/*
 * Camera that follows the player. Its x eases toward the player every frame. Its y steps toward a
 * point one unit above the player, faster when the player is grounded, and holds when the view
 * would pass the level's vertical bounds. Falling below the lower bound raises PlayerDie with
 * DieImmediate and pauses all following for about 1.5 seconds through the up flag. The player's
 * SwitchReward event swaps the background children.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using BaseFramework;

namespace GameFramework
{
	public class CameraController : MonoBehaviour
	{
		

		public Transform target;
		public GameObject map;
		public float cameraSpeed;
		public float cameraOffsetX;
		public float cameraOffsetY;
		public float followPlayerXOriginOffSet = 0.8f;
		public float followPlayerYOriginOffset = 0.1f;

		public float cameraBoundMax = 15f;
		public float cameraBoundMin = -10f;

	    
		public bool lockedX;
		public bool lockedY;

		Vector3 currenVelocity;
		float newPosY;
		float minY;
		float maxY;
		float tPos;
		float pixelsToUnits;
		Vector3 originalPos;

		double t = 0.0;
		const double dt = 0.01;
		double currentTime = 0f;
		double accumulator = 0f;
		Vector3 previousState;
		Vector3 currentState;

		public bool gameOver;

		public Vector2 focusAreaSize;
		public float focusBottomPos;
		int groundNum=1;
		public float BlockAreaXOffset;
		public float BlockAreaYOffset;
		
		FocusArea focusArea;
		bool followPlayer = true;
		float drawscreemMax;
		float drawscreemMin;
		public PlayerController playerController;
		public eagleController eagleCtrl;


        Level nowlevel;

        float cameraSize;

		float _refX;
		float _refY;

		private string currentbacName=string.Empty;


		void Awake(){

        }
        // Use this for initialization
        void Start()
        {
            // playerController must be set before the FocusArea is built, because its constructor
            // reads it back through Camera.main's CameraController.
            target = GameObject.Find("Player").transform;
            playerController = target.GetComponent<PlayerController>();
			playerController.SwitchReward += this.SwitchCamera;
			// This is the full view height in world units: orthographicSize 5 gives 10, used below
			// as the span centred on the camera's y.
			cameraSize = transform.GetComponent<Camera>().orthographicSize*2;
            nowlevel = GameController.Instance.lel;
            transform.position = new Vector3(0, nowlevel.cameraheight, -10);

            cameraBoundMax = nowlevel.cameraBoundMax;
			cameraBoundMin = nowlevel.cameraBoundMin;
			focusArea = new FocusArea(target.GetComponent<BoxCollider2D>().bounds, focusAreaSize,cameraBoundMax,cameraBoundMin);
			originalPos = transform.position;
			if (target != null)
			{
				newPosY = target.position.y + cameraOffsetY;
				newPosY = Mathf.Clamp(newPosY, minY, maxY);
			}
			else
			{
				transform.position = new Vector3(4.2f, 4.5f, transform.position.z);
			}
			

			// Screen pixels per world unit: a screen 1080 pixels high with orthographicSize 5
			// gives 108.
			pixelsToUnits = Screen.height / Camera.main.orthographicSize / 2f;
            string curlevel = PlayerPrefs.GetString("currentlevel");
			Dictionary<string, Level> dicLevel = UiManager._instance.levelcon.GetActorConfig_Dic();
			// groundNum picks the background child named Bac plus that number; it stays 1 when the
			// saved level name is not in the dictionary.
			dicLevel.TryGetValue(curlevel, out lel);
			if (lel!=null) {
				groundNum = lel.backgroundPic;
			}
		}

		Level lel;
		public void resetMainCameraPos() {
		}
		public void resetMainCamera() {
		int startValue = 10;
		DOTween.To(() => startValue, x => startValue = x, 10, 5).OnUpdate(delegate () {
			});
		}
		/// <summary>
		/// With true, the camera moves to the player's x and two units up, the current background
		/// child is replaced by a Bac_run instance and the removed child's name is recorded. With
		/// false, Bac_run is destroyed and the recorded name is reloaded from BcFrontGround, so a
		/// false call relies on an earlier true one. SetParent with false keeps each prefab's local
		/// offset relative to the camera.
		/// </summary>
		public void SwitchCamera(bool bol,System.Action act) {
			if (bol)
			{
				transform.position = new Vector3(target.position.x, transform.position.y + 2, transform.position.z);
				Transform trans = transform.FindChild("Bac"+groundNum);
				currentbacName = trans.name;
				Object.Destroy(trans.gameObject);
				 GameObject emitter =  Instantiate(Resources.Load("BcFrontGround/Bac_run")) as GameObject;	
					emitter.transform.SetParent (transform, false);
				emitter.name = "Bac_run";
			}else {
				Object.Destroy(transform.FindChild("Bac_run").gameObject);
			GameObject emitter =  Instantiate(Resources.Load("BcFrontGround/"+currentbacName)) as GameObject;
				emitter.transform.SetParent (transform, false);
				emitter.name = currentbacName;
			}
			
		}

	
		public void SwitchCamera() {
          transform.position = new Vector3(target.position.x, transform.position.y + 2, transform.position.z);
        }
		void UpdateX()
		{
			// gameOver stops only this step; LateUpdate still updates the focus area and may move
			// the camera vertically.
			if (gameOver) {
				return;
			}
			// The pause ends here once the 1.5-second timer started by up has set cancheck. If the
			// player is still below the bound, the death event is raised again in the same call.
			if ((Upp && cancheck) || playerTouch) {
				resetMainCamera ();
				Upp = false;
				cancheck = false;
				playerTouch = false;
			}
			if (target.position.y< cameraBoundMin && up == false)
			{
				EventInfo eventInfo = new EventInfo();
				eventInfo.eventBool.Add("DieImmediate",true);
				EventManager.TriggerEvent("PlayerDie", eventInfo);
				up = true;
			}
			if (Upp) {
				return;
			}
			// The Lerp factor is 10*deltaTime, about 0.17 at 60 fps, so each frame covers about a
			// sixth of the remaining x gap; a frame longer than 0.1 s snaps the camera to the
			// player.
			if (UiManager.model == 1)
				transform.position = new Vector3 (Mathf.Lerp (transform.position.x, target.position.x, 10* Time.deltaTime), transform.position.y, transform.position.z);
			else {
				transform.position = new Vector3 (Mathf.Lerp (transform.position.x, target.position.x, 10 * Time.deltaTime), transform.position.y, transform.position.z);
			}
        }

        public bool cancheck;
		public bool playerTouch;
        private float positionx;
        private bool Upp;

		/// <summary>
		/// Changing up from false to true starts a 1.5-second tween that only serves as a timer to
		/// set cancheck; assigning the value up already holds does nothing.
		/// </summary>
		public bool up {
			get {
				return Upp;
			}
			set {
				if (Upp != value) {
					if (value) {
						
						int startValue = 10;
						DOTween.To(() => startValue, x => startValue = x, 10, 1.5f).OnComplete(delegate () {
							cancheck = true;
						});


					}
					Upp = value;
				}
			}
		}
        private Vector3 playerposition;

        bool isLargeDistance; 

        private Vector3 pos;
        
		// Update is called once per frame
		void LateUpdate()
        {
			UpdateX();
			focusArea.Update(target.GetComponent<BoxCollider2D>().bounds);
			if (Upp) {
				return;
			}

            if (followPlayer)
            {
                
                if (Vector3.Distance(new Vector3(0, transform.position.y, 0), new Vector3(0, target.position.y + 1, 0)) <= 1)
                {
                    isLargeDistance = false;
                }
                
				if (up == false&&playerController.alive) {

						if (playerController.isGround) {
							// MoveTowards moves at most 0.6 units along the straight 3D line to
							// the point one unit above the player, x and z included, so the y
							// change is smaller when those also differ.
							pos = new Vector3 (transform.position.x, Vector3.MoveTowards (transform.position, target.position + new Vector3 (0, 1, 0), 0.6f).y, transform.position.z);

							//谷底
							if (pos.y - cameraSize * 0.5f < cameraBoundMin) {
								return;
							} else if (pos.y + cameraSize * 0.5f > cameraBoundMax) { //巔峰
								return;
							}
						} else {
							//空中
							pos = new Vector3 (transform.position.x, Vector3.MoveTowards (transform.position, target.position + new Vector3 (0, 1, 0), 0.3f).y, transform.position.z);
						// In the air the step is 0.3, but a gap over 5 units snaps the camera to
						// exactly 5 units from the player.
						if (transform.position.y - 5 > target.position.y) {
							pos = new Vector3 (transform.position.x, target.position.y+5, transform.position.z);

						}
						if (transform.position.y + 5 < target.position.y) {
							pos = new Vector3 (transform.position.x, target.position.y-5, transform.position.z);

						}
						//谷底
						if (pos.y - cameraSize * 0.5f < cameraBoundMin) {
								return;
						} else if (pos.y + cameraSize * 0.5f > cameraBoundMax) { //巔峰
								return;
						}

						}

						// This line is reached only when the moved view stays within the bounds:
						// with cameraSize 10 and cameraBoundMin -10, a pos.y of -6 would show down
						// to -11, so the camera keeps its y that frame.
						transform.position = pos;

					}
            }
            
			BlockAreaXOffset = focusArea.shiftX;
            
		}

		public void TurnOnFollow()
		{
			followPlayer = true;
		}

		public void TunrOffFollow()
		{
			followPlayer = false;
		}
		
		public void setOffsetCamera()
		{
			var player = target.GetComponent<PlayerController>();
			// After a death in a hole, the camera drops by the gap between the recorded camera y
			// and player y; for example 3 and -8 move it down 11, and clearing the flag makes this
			// apply once.
			if (player.isDeadHoll) {
				transform.position = new Vector3(transform.position.x,transform.position.y- (player.cameraDiePos.y-player.playerDiePos.y),transform.position.z);
				player.isDeadHoll = false;
			}
		}

	}

	/// <summary>
	/// Tracks a window around the player. Horizontally it is a box size.x wide that slides to keep
	/// the player's bounds inside. Vertically it is the band between half and three quarters of
	/// screen height. Each Update reports the slide as shiftX, shiftY and velocity. Here cameraSize
	/// is the orthographic half-height, not the full height used by CameraController.
	/// </summary>
	struct FocusArea
	{
		public Vector2 centre;
		public Vector2 velocity;
		float left, right;
		public float top, bottom;
		
		public float shiftX;
		public float shiftY;
		public float limitMax;
		public float limitMin;
		public bool canDrop;
        public float cameraBoundMax;
        public float cameraBoundMin;
		PlayerController _playerController;
		float cameraSize;
		

        public FocusArea(Bounds targetBounds, Vector2 size,float cameraboundMax,float cameraboundMin)
		{
			_playerController = Camera.main.GetComponent<CameraController>().playerController;
			cameraSize = Camera.main.GetComponent<Camera>().orthographicSize;
			left = targetBounds.center.x - size.x / 2;
			right = targetBounds.center.x + size.x / 2;
			top = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height * 0.75f)).y;
			bottom = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height * 0.5f)).y;
			velocity = Vector2.zero;
			centre = new Vector2((left + right) / 2, (top + bottom) / 2);
			shiftX = 0;
			shiftY = 0;
			limitMax = cameraboundMax;
			limitMin = cameraboundMin;
			// These two fields hold the screen's current top and bottom world y; the level limits
			// are kept in limitMax and limitMin.
			cameraBoundMax = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y;
			cameraBoundMin = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y;
			// canDrop starts false when the player begins below the window's bottom edge, and
			// while it is false the window never moves down.
			if (bottom > targetBounds.min.y)
			{
				canDrop = false;
			}
			else
			{
				canDrop = true;
			}
        }

		
		public void Update(Bounds targetBounds)
		{
			var shiftVec = Camera.main.ScreenToWorldPoint (new Vector2 (0, Screen.height));
			cameraBoundMax = shiftVec.y;
		var shiftPos = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
			cameraBoundMin = shiftPos.y;
			shiftX = 0;
			// shiftX is how far the player's bounds stick out past the window: with left 0, right
			// 3 and min.x -0.5 it is -0.5, sliding the window to span -0.5 to 2.5.
			if (targetBounds.min.x < left)
			{
				var shiftout = targetBounds.min.x;
				shiftX = shiftout - left;
			}
			else if (targetBounds.max.x > right)
			{
				var shiftout = targetBounds.max.x;
				shiftX = shiftout - right;
			}

			left += shiftX;
			right += shiftX;
			shiftY = 0;

			if (_playerController.alive == false)
			{
				canDrop = false;
			}

			// Near either level limit the window does not move vertically; an exact tie in the
			// upper test matches neither branch and also leaves shiftY at 0.
			if (targetBounds.max.y > limitMax  - cameraSize * 0.5f || targetBounds.min.y < limitMin + cameraSize)
			{
				shiftY = 0;
			}
			else if (targetBounds.max.y < limitMax - cameraSize * 0.5f)
			{
				if (targetBounds.min.y > limitMin + cameraSize)
				{
					if (targetBounds.max.y > top)
					{
						var shiftout = targetBounds.max.y;
						shiftY = shiftout - top;
					}

					// If the player is taller than the window and crosses both edges, the downward
					// shift overwrites the upward one.
					if (canDrop)
					{
						if (targetBounds.min.y < bottom)
						{
							var shiftout = targetBounds.min.y;
							shiftY = shiftout - bottom;
						}
					}
					else
					{
						shiftY = 0;
						// Downward tracking resumes only after the player's bottom has risen above
						// the window's bottom edge.
						if (targetBounds.min.y > bottom)
						{
							canDrop = true;
						}
					}
  				}
			}


			top += shiftY;
			bottom += shiftY;
			centre = new Vector2((left + right) / 2, (top + bottom) / 2);
			velocity = new Vector2(shiftX, shiftY);
		}


	}
}
