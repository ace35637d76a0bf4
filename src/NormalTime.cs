/// <summary>
/// Skill subclass relying wholly on SkillInterface for level, cost and data handling.
/// </summary>
public class NormalTime : SkillInterface
{

    public NormalTime(string skillstring,Skill skill) : base(skillstring,skill)
    {
    }
}
