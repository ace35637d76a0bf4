/// <summary>
/// Skill subclass relying wholly on SkillInterface for level, cost and data handling.
/// </summary>
public class RunModelHP : SkillInterface
{

    public RunModelHP(string skillstring, Skill skill)
        : base(skillstring, skill)
    {
    }
}
