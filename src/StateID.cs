/*
 * Names the states of the player's state machine (PlayerState subclasses). NullStateID is the
 * "no state" value that StateSystem and PlayerState test for.
 */
public enum StateID
{
    NullStateID,
    Stand,
    Run,
    Jump,
    BigJump,
    LittleJump,
    LeftJump,
    RightJump,
    Fall,
    Slider,
    Climb,
    Roll,
    CatchState,
    FlyTouch,
    PopByMonster,
    springState,
    NotControl,
    NoneState
}
