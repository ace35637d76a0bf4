/*
 * Small enums of the level framework: a monster's State, the facing Direction and the Gravity
 * side (both used as signs: (int)Right = 1, (int)DOWN = -1), the PointSnap of path points, an
 * enemy's HpType and a SpawnPoint's SpawnType.
 */
namespace GameFramework
{
    public enum State
    {
        Idle,
        Jump,
        Run,
        Aim,
        Shoot,
        Fly,
        Wait,
        Die
    }

    public enum Direction
    {
        Left = -1,
        Right = 1
    }

    public enum Gravity
    {
        DOWN = -1,
        UP = 1
    }

    public enum PointSnap
    {
        CENTER
    }

    public enum HpType
    {
        Normal,
        Injured
    }

    public enum SpawnType
    {
        FixedPosition,
        RandomPosition,
        ByChildSetup
    }
}
