/*
 * Kills an enemy that was struck while the player was invincible. Start subscribes to the
 * "HitByWudi" event and gets a control script from CommonEnemy. After a matching hit, the script's
 * DoDie runs and the enemy is removed one second later.
 */
using UnityEngine;

using System.Collections;

using BaseFramework;

using UnityEngine.Events;

public class huangfengHealth : MonoBehaviour
{
    private EnemysControlScript enemysControlScript;

    public float deadForceX = 300f;
    public float deadForceY = 300f;
    public bool needRespawn = true;

    void Start()
    {
        EventManager.StartListening("HitByWudi", OnHitByWudi);
        enemysControlScript = new CommonEnemy().GetEnemyContent(gameObject);
    }

    void Update()
    {
    }

    private void OnHitByWudi(EventInfo eventinfo)
    {
        // Every listener receives each event, so each enemy acts only when it is the eventObject.
        if (eventinfo.eventObject == gameObject)
        {
            DeadEffect();
            StartCoroutine(Destroy());
        }
    }

    private void DeadEffect()
    {
        if (enemysControlScript != null)
        {
            enemysControlScript.DoDie();
        }
    }



    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(1);
        // Enemies that respawn are only deactivated; the others are destroyed through
        // GameObjectUtil.
        if (needRespawn)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            GameObjectUtil.Destroy(this.gameObject);
        }
    }
}
