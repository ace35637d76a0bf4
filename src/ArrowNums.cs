/// <summary>
/// Skill subclass relying wholly on SkillInterface for level, cost and data handling.
/// </summary>
public class ArrowNums : SkillInterface
{

    public ArrowNums(string skillstring, Skill skill)
        : base(skillstring, skill)
    {
    }
}
