/*
 * Handles an enemy's death. On its first call, DoDie plays a stomp sound and awards 1 to 3 coins
 * with a rising Canvas effect. It then marks the StateController as Die and moves the object and
 * its direct children to the Dead layer. Last, it stops the body and kicks it up and right under
 * gravity 0.8. DieForce adds the given force unchanged.
 */
using System;
using UnityEngine;
using BaseFramework;
using GameFramework;
using DG.Tweening;
public class Togezostates : EnemysControlScript
{
    public Togezostates(GameObject gam, bool canRelive = false)
    {
        currentGameObject = gam;
        this.canRelive = canRelive;
        if (currentGameObject != null)
        {
            CurrentRigidbody2D = currentGameObject.GetComponent<Rigidbody2D>();
        }
    }

    public override void DoDie()
    {
        base.DoDie();
        // base.DoDie runs before this check, so it runs on repeated calls while the rest does not.
        if (isdie)
        {
            return;
        }
        else
        {
            isdie = true;

            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_trample, currentGameObject.transform.position, 1);
            // The upper bound is excluded, so con takes values from 1 to 3.
            int con = UnityEngine.Random.Range(1, 4);
            UiManager._instance.EatOneCons(1, con);
            GameObject obj = EffectsPool._instance.GetCoinGetEffect(con);
            if (obj != null)
            {
                obj.SetActive(true);
                obj.transform.SetParent(UnityEngine.GameObject.Find("Canvas").transform, false);
                obj.transform.localPosition = UnityEngine.Camera.main.WorldToScreenPoint(currentGameObject.transform.position)
                    - new Vector3(Screen.width / 2, Screen.height / 2, 0);
                obj.transform.DOLocalMoveY(100, 1);
            }
            currentGameObject.GetComponent<StateController>().state = State.Die;
            CurrentRigidbody2D.velocity = Vector2.zero;
            currentGameObject.layer = LayerMask.NameToLayer("Dead");
            foreach (Transform child in currentGameObject.transform)
            {
                child.gameObject.layer = currentGameObject.layer;
            }
            // Gravity of 0.8 with a rest start, after velocity was cleared, makes the body fall
            // back faster than the 0.3 or 0.6 used by other enemies.
            CurrentRigidbody2D.gravityScale = 0.8f;
            currentGameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(100, 300));
          
        }
        

    }
    public override void DieForce(float deadForceX, float deadForceY)
    {
        CurrentRigidbody2D.AddForce(new Vector2(deadForceX, deadForceY));
    }

}
