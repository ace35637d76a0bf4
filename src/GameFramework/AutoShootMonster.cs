/*
 * Fires bullets either when the player is seen straight ahead (ON_SIGHT) or on a repeating timer
 * (ON_TIME). Both paths go through ShootRoutine: after timeAim in Aim the state becomes Shoot, a
 * bullet is spawned with the monster's facing and bulletSpeed, and half a second later the state
 * returns to Run. Respawn restarts the timed loop, and MyStopCoroutine stops any pending shot.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;

namespace GameFramework
{
    public class AutoShootMonster : MonoBehaviour, IRespawn
    {
        public enum ShootType { ON_SIGHT, ON_TIME }

        public ShootType shootType;
        StateController stateController;

        Rigidbody2D body2D;
        [Header("Time")]
        public float timeBeforeShoot;
        public GameObject bulletPrefab;
        public float bulletSpeed;
        private Vector3 initialPos;

        [Header("On Sight")]
        public float playerOnSightDistance = 10f;
        public float rayOffsetY = 0.5f;

        [Space]
        public float timeAim = 1f;

        void Start()
        {
            stateController = GetComponent<StateController>();
            body2D = GetComponent<Rigidbody2D>();
            initialPos = this.transform.position;

            if (shootType == ShootType.ON_TIME)
            {
                StartCoroutine(ShootOnTimeRoutine());
            }
        }

        public void KickStart()
        {

        }

        void FixedUpdate()
        {
            // Skipping Aim and Shoot keeps one sighting from queuing a second shot mid-cycle.
            if (shootType == ShootType.ON_SIGHT && stateController.state != State.Aim && stateController.state != State.Shoot)
            {
                Vector2 start = new Vector2(transform.position.x, transform.position.y - rayOffsetY);
                Vector2 end = new Vector2(transform.position.x, transform.position.y + rayOffsetY);
                // Origins sit at fractions 0, 0.5 and 1 between rayOffsetY below and above centre;
                // offset 0.5 at y 2 casts from 1.5, 2 and 2.5.
                RaycastHit2D[] hits = new RaycastHit2D[3];

                for (int i = 0; i < 3; i++)
                {
                    Vector2 castOrigin = Vector2.Lerp(start, end, i / 2f);
                    // The mask holds only the Player layer, so walls do not block sight.
                    hits[i] = Physics2D.Raycast(castOrigin, (int)stateController.direction * Vector2.right, playerOnSightDistance, 1 << LayerMask.NameToLayer("Player"));
                    Debug.DrawRay(castOrigin, new Vector3((int)stateController.direction * playerOnSightDistance, 0, 0), Color.yellow);

                    if (hits[i])
                    {
                        Aim();
                        break;
                    }
                }
            }
        }

        void Aim()
        {
            stateController.state = State.Aim;
            body2D.velocity = Vector2.zero;
            StartCoroutine(ShootRoutine());
        }

        IEnumerator ShootRoutine()
        {
            yield return new WaitForSeconds(timeAim);
            stateController.state = State.Shoot;
            GameObject bullet = GameObjectUtil.Instantiate(bulletPrefab, transform.position, null);
            bullet.GetComponent<Bullet>().SetDirection(stateController.direction);
            bullet.GetComponent<Bullet>().SetSpeed(bulletSpeed);
            yield return new WaitForSeconds(.5f);
            stateController.state = State.Run;
        }

        IEnumerator ShootOnTimeRoutine()
        {
            yield return new WaitForSeconds(timeBeforeShoot);
            stateController.state = State.Aim;
            body2D.velocity = Vector2.zero;
            // Waiting inline means the next cycle starts only after the post-shot half second.
            yield return ShootRoutine();
            // Each cycle restarts as a new coroutine and waits timeBeforeShoot again.
            StartCoroutine(ShootOnTimeRoutine());
        }

        public void Respawn()
        {
            if (shootType == ShootType.ON_TIME)
            {
                StartCoroutine(ShootOnTimeRoutine());
            }
        }

        public Vector3 GetInitialPosition()
        {
            return initialPos;
        }

        public void MyStopCoroutine()
        {
            StopAllCoroutines();
        }
    }
}
