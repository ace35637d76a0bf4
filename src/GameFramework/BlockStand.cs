/*
 * Block the player lands on. The first player entry sets isRunBlock, swaps in the run sprite,
 * broadcasts any message, raises OnBlockStand with the block's x and object, and may freeze time.
 * Any exit re-arms the block.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{

	public class BlockStand : MonoBehaviour
	{
		public bool PauseGame;
		public string Messages = string.Empty;
		bool Touched;
		public Sprite blockStandSprite;
		public Sprite blockRunSprite;
		SpriteRenderer spr;
		void Start()
		{
			spr = GetComponent<SpriteRenderer>();
		}
		
		void Update()
		{
			
		}
		
		void OnTriggerExit2D(Collider2D other)
		{
			// Any collider leaving, not only the player, re-arms the block and restores the stand
			// sprite.
			Touched = false;
			GetComponent<SpriteRenderer>().sprite = blockStandSprite;
		}
		
		void OnTriggerEnter2D(Collider2D other)
		{
			if (Touched)
			{
				return;
			}
			// isRunBlock becomes true only when the run sprite's asset name is exactly blockrun; a
			// different or missing sprite clears it.
			if (blockRunSprite != null && blockRunSprite.name == "blockrun") {
				if (other.gameObject.tag == "Player") {
					other.GetComponent<PlayerController>().isRunBlock = true;
				}
			}else {
				if (other.gameObject.tag == "Player") {
					other.GetComponent<PlayerController>().isRunBlock = false;
				}
			}
			if (other.gameObject.tag == "Player")
			{
				Touched = true;

				spr.sprite = blockRunSprite;

				if (Messages != string.Empty)
				{
					EventInfo eventInfo = new EventInfo ();
					eventInfo.eventString.Add ("Msg", Messages);
					EventManager.TriggerEvent ("UpdateMessage", eventInfo);
				}

				EventInfo eventInfo1 = new EventInfo ();
				eventInfo1.eventFloat.Add("Xpos", transform.position.x);
				eventInfo1.eventObject = transform.gameObject;
				EventManager.TriggerEvent("OnBlockStand", eventInfo1);
				if (PauseGame)
				{
					// A timeScale of 0 halts physics and scaled time until other code restores it.
					Time.timeScale = 0f;
				}
			}
		}
	}
}
