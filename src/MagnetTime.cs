/// <summary>
/// Skill subclass relying wholly on SkillInterface for level, cost and data handling.
/// </summary>
public class MagnetTime : SkillInterface
{

    public MagnetTime(string skillstring, Skill skill)
        : base(skillstring, skill)
    {
    }
}
