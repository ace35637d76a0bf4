/*
 * Handles the death of a path-following enemy that has no revive flag. On its first call, DoDie
 * plays a stomp sound, puts the object and its direct children on the Dead layer, and destroys
 * MovingAlongPath. It then throws the body up and right with a fixed impulse and pays out 1 to 3
 * coins with a rising effect on the Canvas. DieForce forwards a force to the constructor's
 * rigidbody.
 */
using System;
using UnityEngine;
using GameFramework;
using BaseFramework;
using DG.Tweening;

public class KillerBlack : EnemysControlScript
{
    public KillerBlack(GameObject gam)
    {
        currentGameObject = gam;
        if (currentGameObject != null)
        {
            CurrentRigidbody2D = currentGameObject.GetComponent<Rigidbody2D>();
        }
    }

    public override void DoDie()
    {
        base.DoDie();
        // The base handler runs on every call, but the code below runs only once.
        if (isdie)
        {
            return;
        }
        else
        {
            isdie = true;

            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_trample, currentGameObject.transform.position, 1);

            currentGameObject.layer = LayerMask.NameToLayer("Dead");
            foreach (Transform child in currentGameObject.transform)
            {
                child.gameObject.layer = currentGameObject.layer;
            }

            UnityEngine.Object.Destroy(currentGameObject.GetComponent<MovingAlongPath>());
            Rigidbody2D rig;
            // A Unity object converts to bool, so this checks whether a Rigidbody2D exists before
            // reusing it or adding one.
            if (currentGameObject.GetComponent<Rigidbody2D>())
            {
                rig = currentGameObject.GetComponent<Rigidbody2D>();
            }
            else
            {
                rig = currentGameObject.AddComponent<Rigidbody2D>();
            }
            // Impulse mode changes velocity at once by (4, 4) divided by the body's mass, sending
            // it up and right.
            rig.AddForce(new Vector2(4, 4), ForceMode2D.Impulse);

            int con = UnityEngine.Random.Range(1, 4);
            UiManager._instance.EatOneCons(1, con);
            GameObject obj = EffectsPool._instance.GetCoinGetEffect(con);
            if (obj != null)
            {
                obj.SetActive(true);
                obj.transform.SetParent(UnityEngine.GameObject.Find("Canvas").transform, false);
                // This is the enemy's screen position minus half the screen, which gives an offset
                // from the screen centre.
                obj.transform.localPosition = UnityEngine.Camera.main.WorldToScreenPoint(currentGameObject.transform.position)
                    - new Vector3(Screen.width / 2, Screen.height / 2, 0);
                obj.transform.DOLocalMoveY(100, 1);
            }
        }
     

        
    }

    public override void DieForce(float deadForceX, float deadForceY)
    {
        CurrentRigidbody2D.AddForce(new Vector2(deadForceX, deadForceY));
    }
}
