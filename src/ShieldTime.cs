/// <summary>
/// Skill subclass relying wholly on SkillInterface for level, cost and data handling.
/// </summary>
public class ShieldTime : SkillInterface
{

    public ShieldTime(string skillstring, Skill skill)
        : base(skillstring, skill)
    {
    }
}
