/*
 * Base class for upgradable skills. It combines a Skill config entry with the level saved in
 * SkillData and takes each per-level value from comma-separated lists, using the level as the
 * index. The constructor calls RefreshInfo, so every field is filled once the object exists.
 * UpGradeSkill deducts coins, raises the saved level and refreshes the fields. Diamond
 * requirements are only compared against SkillModule.Instance().DiamondGet and never deducted.
 */
using UnityEngine;

public class SkillInterface
{
    //技能对照表
    protected string SKILL_STRING = string.Empty;

    //当前技能等级
    protected int CURRENT_SKILL_NUM = 1;
    //最大技能等级
    protected int MAX_SKILL_NUM = 1;

    //当前技能 数据
    protected float CURRENT_SKILL_DATA = 1;
    //下一级技能 数据
    protected float NEST_LEVEL_DATA = 1;
    //最高等级技能数据
    protected float MAX_LEVEL_DATA = 1;

    //花费金币
    protected int NEST_LEVEL_MONY = 1;
    //花费钻石
    protected int NEST_LEVEL_DIAMOND;


    protected bool ISUNLOCKED = false;

    protected Skill skill;

    //升级状态
    protected bool hasEnable = false;
    //技能说明
    protected string Description;

    //解锁等级
    protected int unlockLevevl;


    /// <summary>
    /// The skill passed in must be non-null and its lists parseable, because RefreshInfo reads them
    /// during construction.
    /// </summary>
    public SkillInterface(string SKILL_STRING,Skill skill)
    {

        this.SKILL_STRING = SKILL_STRING;
        this.skill = skill;


        RefreshInfo();

    }



    //检查是否可以升级
    public bool CheckInfo()
    {
        if (SkillCanUpGrade())
        {
            hasEnable = true;
        }
        else
        {
            hasEnable = false;
        }

        return hasEnable;

    }



    //检查是否已解锁
    public bool IsUnLocked()
    {
        // At max level RefreshInfo sets NEST_LEVEL_DIAMOND to 0, so this then only requires
        // DiamondGet to be at least 0.
        if (SkillModule.Instance().DiamondGet >= NEST_LEVEL_DIAMOND)
        {
            return true;
        }
        return false;
    }



    public void RefreshInfo()
    {
        // The saved level starts at 0 and is used as the index into the lists.
        CURRENT_SKILL_NUM = SkillData.GetSkillLevel(SKILL_STRING);
        MAX_SKILL_NUM = skill.maxLevel;
        MAX_LEVEL_DATA = skill.maxLevelData;
        if (CURRENT_SKILL_NUM< skill.maxLevel)
        {
            // Example: prelevelData "10,20,30" with maxLevel 3 and level 1 gives current 10 (index
            // 0) and next 20 (index 1); level 0 takes the current value from primarydata and the
            // next from index 0.
            if (CURRENT_SKILL_NUM == 0)
            {
                CURRENT_SKILL_DATA = skill.primarydata;
            }
            else {
                CURRENT_SKILL_DATA = int.Parse(skill.prelevelData.Split(',')[CURRENT_SKILL_NUM - 1]);
            }
            // prelevelData, prelevelcost and unlockNums all need at least maxLevel integer
            // entries; int.Parse throws on entries like "1.5".
            NEST_LEVEL_DATA = int.Parse(skill.prelevelData.Split(',')[CURRENT_SKILL_NUM]);
            NEST_LEVEL_MONY = int.Parse(skill.prelevelcost.Split(',')[CURRENT_SKILL_NUM]);
            NEST_LEVEL_DIAMOND = int.Parse(skill.unlockNums.Split(',')[CURRENT_SKILL_NUM]);
        }
        else
        {
            // NEST_LEVEL_DATA and NEST_LEVEL_MONY are not set in this branch, so they keep their
            // earlier values (1 on a new instance).
            NEST_LEVEL_DIAMOND = 0;
            CURRENT_SKILL_DATA = int.Parse(skill.prelevelData.Split(',')[CURRENT_SKILL_NUM - 1]);
        }

        Description = skill.Description;

        // Recomputes hasEnable so it matches the refreshed costs.
        CheckInfo();

    }


    /**检查等级是否可以升级**/
    public virtual bool SkillCanUpGrade()
    {

        // Three conditions: coins cover the cost, diamonds reach the next level's threshold, and
        // the level is below the highest level unlocked by diamonds.
        if (PlayerData.GetHaveCons() >= NEST_LEVEL_MONY  && SkillModule.Instance().DiamondGet >= NEST_LEVEL_DIAMOND && CURRENT_SKILL_NUM < GetUnlockLevel())//GetUnlockLevev为解锁的最大等级
            return true;
        return false;
    }

    /******升级******/
    public virtual bool UpGradeSkill()
    {
        // Only the coin and diamond conditions are tested here, not GetUnlockLevel or the max
        // level; SkillCanUpGrade tests the full set.
        if (PlayerData.GetHaveCons() >= NEST_LEVEL_MONY && SkillModule.Instance().DiamondGet >= NEST_LEVEL_DIAMOND)
        {

            //扣钱 加等级
            PlayerData.AddCoins(-NEST_LEVEL_MONY);

            SkillData.SetSkillLevelUp(SKILL_STRING);

            // Re-reading makes the cost and data of the following level take effect.
            RefreshInfo();
            return true;
        }
        return false;
    }

    /****技能等级信息****/
    public float GetCurrentSkillNum()
    {
        // Logs on every call.
        Debug.Log(SKILL_STRING + ":" + CURRENT_SKILL_DATA + "  技能等级：" + CURRENT_SKILL_NUM);
        return CURRENT_SKILL_DATA;
    }

    public float GetNestSkillNum()
    {
        return NEST_LEVEL_DATA;
    }

    public int GetMaxLevelNum()
    {
        return MAX_SKILL_NUM;
    }

    public float GetMaxLevelData()
    {
        return MAX_LEVEL_DATA;
    }

    public int GetNestLevelMony()
    {
        return NEST_LEVEL_MONY;
    }

    public int GetNestLevelDiamond()
    {
        return NEST_LEVEL_DIAMOND;
    }

    public string GetDescription()
    {
        return Description;
    }

    public string GetSkillName()
    {
        return SKILL_STRING;
    }
    public Skill GetSkill()
    {
        return skill;
    }

    //检查解锁的最大等级
    public int GetUnlockLevel()
    {
        // The last threshold met wins: with unlockNums "0,5,10" and DiamondGet 7, unlockLevevl
        // becomes 1 and then 2. The field is not reset, so if no threshold is met it keeps its
        // earlier value, starting at 0.
        for (int i = 0; i < skill.unlockNums.Split(',').Length; i++)
        {
            if (SkillModule.Instance().DiamondGet >= int.Parse(skill.unlockNums.Split(',')[i]))
            {
                unlockLevevl = i + 1;
            }
        }

        return unlockLevevl;
    }

    public int GetCurrentLevel()
    {
        return CURRENT_SKILL_NUM;
    }


    //TOSTRING
    public string ToString()
    {
        return SKILL_STRING + " " + CURRENT_SKILL_NUM + " " + MAX_SKILL_NUM + " " + CURRENT_SKILL_DATA + " " + NEST_LEVEL_DATA + " " + MAX_LEVEL_DATA + " " + NEST_LEVEL_MONY + " " + NEST_LEVEL_DIAMOND + " " + Description;
    }

}
