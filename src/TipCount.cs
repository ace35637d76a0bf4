/*
 * The tutorial steps the player states report to GameController.SessionCount; each value is the
 * case of SessionCount (and the GuidePanelScripts tip) that counts that move.
 */
public enum TipCount
{
    LowJump = 0,    // case 0, "Tap to jump"
    HighJump = 1,   // case 1, "Press and hold to jump higher"
    ClimbWall = 4   // case 4, "Tap to kick": the third step (the guide skips cases 2 and 3)
}
