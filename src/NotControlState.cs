/*
 * Holds the player still while control is taken away. On entry it records whether the player has a
 * parent and whether the PlayerController's isRunBlock flag is set, resets rotation, plays the
 * looping standby animation, and clears force and velocity. A later click then chooses the next
 * state from those two recorded flags.
 */
using UnityEngine;

public class NotControlState : PlayerState {

    private GameObject Player;
    private bool hasParent;
    private bool isRunBlock;

    public NotControlState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.NotControl;
    }

    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        // 判斷是否存在 parent
        if (Player.transform.parent == null)
        {
            // isRunBlock is refreshed only in this branch; with a parent it keeps an earlier
            // value, which OnClick never reads because hasParent is checked first.
            hasParent = false;
            // 判斷是否為摩托車
            if (Player.GetComponent<PlayerController>().isRunBlock)
            {
                isRunBlock = true;
            }
            else // 不為摩托車
            {
                isRunBlock = false;
            }
                
        }else
        {
            hasParent = true;
        }

        //因為runblock 經過第一個跳跳台會收到trigger 門開啟，玩家物件就會旋轉180度，所以會不正常
        //所以先歸0再設定 constraint 以免玩家物件旋轉
        Player.GetComponent<Rigidbody2D>().constraints = 0;
        Player.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        
        Player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;

        Player.GetComponentInChildren<SpineController>().SetAnimator("standby", true);
        // Zeroing both the constant force and the velocity leaves the body at rest.
        Player.GetComponent<ConstantForce2D>().force = new Vector2(0, 0);
        Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    public override void DoUpdate()
    {
        
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }

    public override void OnClick()
    {
        // 如果存在 parent 跳躍回到 mainobject
        if (hasParent)
        {
            // A parented player always jumps, whatever isRunBlock holds.
            fsm.Start(StateID.Jump);
        }
        else if(isRunBlock) // 摩托車狀態加速到終端速度
        {
            fsm.Start(StateID.Run);
        }
        else // 誤按
        {
            fsm.Start(StateID.Jump);
        }
            
    }

}
