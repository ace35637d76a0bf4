/*
 * ScriptableObject asset holding the skill list. GetSkillUpgradeDictionary maps SkillID.ToString()
 * to each Skill, keeping the first entry for duplicate IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillUpgradeConfig : ScriptableObject
{

    public List<Skill> SkillList = new List<Skill>();

    private Dictionary<string, Skill> levelo = new Dictionary<string, Skill>();

    //初始化
    public void Init()
    {

        foreach (Skill skill in SkillList)
        {
            if (!levelo.ContainsKey(skill.SkillID.ToString()))
            {
                levelo.Add(skill.SkillID.ToString(), skill);
            }


        }

    }

    public Dictionary<string, Skill> GetSkillUpgradeDictionary()
    {
        // Init runs on every call but adds only IDs not yet mapped, so a repeat call returns the
        // same dictionary.
        Init();
        return levelo;
    }



}
