/*
 * One skill entry of SkillUpgradeConfig. SkillID names the SkillInterface class that SkillManager
 * creates for it. The comma lists hold, per level, the value reached (prelevelData), the coins it
 * costs (prelevelcost) and the big coins needed to unlock it (unlockNums); primarydata is the
 * value at level 0.
 */
using System;

[Serializable]
public class Skill
{
    public SkillManager.SkillEnum SkillID;
    public string itemName;
    public string Description;
    public string shortDes;
    public int maxLevel;
    public float maxLevelData;
    public float primarydata;
    public string prelevelData;
    public string prelevelcost;
    public string unlockNums;
}
