/// <summary>
/// 游戏中玩家使用的数据管理，包括金钱数和钻石数管理，以及技能升级管理
/// 
/// </summary>
public class SkillModule
{
    /// <summary>
    /// Holds the player's diamond counts, the tip-panel flag and the skill values in one lazily
    /// created instance. Every property is a plain get and set with no checks, so negatives or any
    /// other int pass straight through. Values live only in this object and start from the
    /// initialisers below when the instance is first made.
    /// </summary>
    private static SkillModule _instance = null;

    private int diamondCount = 0;  //玩家金币数量
    private int diamondGet = 0;   //游戏中得到的金币数量

    private bool tipPanelhasShow; //游戏中提示须知面板是否已经显示

    /// <summary>
    /// Every skill value starts at 1 until something assigns it.
    /// </summary>
    private int normolHP = 1;   //普通状态下血量
    private int runModelHP = 1; //奔跑状态下血量
    private int runModelTime = 1; //奔跑状态下持续时间
    private int magnetTime = 1; //吸铁石持续时间  
    private int shiledTime = 1;  //护盾持续时间
    private int arrowNums = 1;  //箭矢数量
    private int normolTime = 1; //普通状态下持续时间


    /// <summary>
    /// Creates the instance on the first call and returns the same object afterwards; nothing here
    /// resets or replaces it.
    /// </summary>
    public static SkillModule Instance()
    {
        if(_instance == null)
        {
            _instance = new SkillModule();
        }
        return _instance;
    }

    public int DiamondCount
    {
        set{
            diamondCount = value;
        }
        get
        {
            return diamondCount;
        }
    }
    /// <summary>
    /// Kept separate from DiamondCount; nothing here adds one into the other.
    /// </summary>
    public int DiamondGet
    {
        set
        {
            diamondGet = value;
        }
        get
        {
            return diamondGet;
        }
    }
    public bool TipPanelhasShow
    {
        set
        {
            tipPanelhasShow = value;
        }
        get
        {
            return tipPanelhasShow;
        }
    }

    public int NormolHP
    {
        set
        {
            normolHP = value;
        }
        get
        {
            return normolHP;
        }
    }

    public int RunModelHP
    {
        set
        {
            runModelHP = value;
        }
        get
        {
            return runModelHP;
        }
    }

    public int RunModelTime
    {
        set
        {
            runModelTime = value;
        }
        get
        {
            return runModelTime;
        }
    }

    public int MagnetTime
    {
        set
        {
            magnetTime = value;
        }
        get
        {
            return magnetTime;
        }
    }

    public int ShiledTime
    {
        set
        {
            shiledTime = value;
        }
        get
        {
            return shiledTime;
        }
    }

    public int ArrowNums
    {
        set
        {
            arrowNums = value;
        }
        get
        {
            return arrowNums;
        }
    }

    public int NormolTime
    {
        set
        {
            normolTime = value;
        }
        get
        {
            return normolTime;
        }
    }
}
