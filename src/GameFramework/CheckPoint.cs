/*
 * Checkpoint with a door child named DoorTrigger. The player entering before activation opens the
 * door by hiding its sprite. When a treasure whose grandparent is this object reports
 * PlayerOpenTreasure, the checkpoint activates and raises PlayerActivateCheckPoint, and the
 * player's next entry closes the door. RespawnAt puts a player 1.5 units above the collider's
 * bottom, centred horizontally, keeping the player's z.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
	public class CheckPoint : MonoBehaviour
	{
		public int num;
		public Vector3 playerPos;
		public bool activated;

		BoxCollider2D box2D;
		bool doorOpened;
		GameObject door;

		void Awake ()
		{
			door = transform.FindChild("DoorTrigger").gameObject;
			box2D = GetComponent<BoxCollider2D>();
			// The spawn point is computed once in Awake, so moving or resizing the collider later
			// does not update it.
			playerPos = new Vector3(box2D.bounds.center.x, box2D.bounds.min.y + 1.5f, 0f);
		}

		void Start ()
		{
			EventManager.StartListening("PlayerOpenTreasure", OnPlayerOpenTreasure);
		}

		void Update ()
		{
		}
		
		void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.tag == "Player")
			{
				if (!activated && !doorOpened)
				{
					OpenDoor();
				}

				if (activated && doorOpened)
				{
					CloseDoor();
				}
			}
		}

		void OnPlayerOpenTreasure(EventInfo eventInfo)
		{
			if (eventInfo.eventObject != null)
			{
				GameObject obj = eventInfo.eventObject;
				if (obj.transform.parent.parent == transform)
				{
					activated = true;
					EventInfo info = new EventInfo();
					info.eventObject = gameObject;
					EventManager.TriggerEvent("PlayerActivateCheckPoint", info);
				}
			}
		}

		public void CloseDoor()
		{
			doorOpened = false;
			door.GetComponent<SpriteRenderer>().enabled = true;
			// OpenDoor only hides the sprite, so once the door has been made solid here it stays
			// solid.
			door.GetComponent<BoxCollider2D>().isTrigger = false;
			door.layer = LayerMask.NameToLayer("GroundAndWall");
		}

		public void OpenDoor()
		{
			doorOpened = true;
			door.GetComponent<SpriteRenderer>().enabled = false;
		}

		public void RespawnAt(GameObject player)
		{
			player.transform.position = new  Vector3(playerPos.x, playerPos.y, player.transform.position.z);
		}
	}
}
