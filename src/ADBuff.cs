/*
 * Skill type with no behaviour of its own, using SkillInterface's upgrade logic.
 */
using UnityEngine;

public class ADBuff : SkillInterface
{

    public ADBuff(string skillstring,Skill skill) : base(skillstring,skill)
    {
    }
}
