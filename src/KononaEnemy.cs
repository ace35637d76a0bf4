/*
 * The enemy's death only defers to the base handler and then flags it as dead.
 */
using UnityEngine;

public class KononaEnemy : EnemysControlScript
{
    public KononaEnemy(GameObject gam)
    {
        currentGameObject = gam;
    }

    public override void DoDie()
    {
        base.DoDie();
        isdie = true;
    }
}
