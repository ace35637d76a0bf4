/// <summary>
/// Skill subclass relying wholly on SkillInterface for level, cost and data handling.
/// </summary>
public class RunModelTime : SkillInterface
{

    public RunModelTime(string skillstring, Skill skill)
        : base(skillstring, skill)
    {
    }
}
