/*
 * When a collider tagged "Player" enters the trigger, stops player control, starts the player's
 * exit through CheckMovieOut, flags the camera's game over and, when UiManager.model is 1,
 * disables the eagleButton controls; ChangeUIScene loads build index 0.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

namespace GameFramework
{
	public class EndColliderCheck : MonoBehaviour {

		public bool PauseGame;
		private bool Touched;
		private bool isfinished;
		public string Messages = string.Empty;

		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update () {

		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if(other.gameObject.tag == "Player")
			{
				// The player object must carry a PlayerController, or GetComponent returns null
				// here.
				other.gameObject.GetComponent<PlayerController>().canControl=false;
				other.gameObject.GetComponent<PlayerController>().CheckMovieOut(true);
				Camera.main.GetComponent<CameraController>().gameOver=true;
				if(UiManager.model==1)
				{
					eagleButton._Instance.setButtonEnable(false);
					eagleButton._Instance.SetPauseButton(false);
				}
			}
		}

		public void ChangeUIScene()
		{
			SceneManager.LoadScene(0);
		}

	}
}
