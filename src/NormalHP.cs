/*
 * Skill type with no behaviour of its own, using SkillInterface's upgrade logic.
 */
using UnityEngine;

public class NormalHP : SkillInterface
{

    public NormalHP(string skillstring, Skill skill)
        : base(skillstring, skill)
    {
    }
}
