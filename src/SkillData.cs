/*
 * Static PlayerPrefs wrapper. Each skill level is stored under "SKILLHEAD_" plus the skill name,
 * and a missing key reads as 0. A separate key holds the diamond count.
 */
using UnityEngine;

public class SkillData {

    private const string SKILLHEAD = "SKILLHEAD_";

    private const string PLAYER_DIAMONDS = "PLAYER_DIAMONDS"; 

    public static int GetSkillLevel(string inf)
    {
        return PlayerPrefs.GetInt(SKILLHEAD + inf, 0);
    }

    public static int GetSkillLevelUp(string inf)
    {
        // Reads the same key as GetSkillLevel.
        return PlayerPrefs.GetInt(SKILLHEAD + inf, 0);
    }

    public static int SetSkillLevelUp(string inf)
    {
        // Adds one with no upper bound, e.g. stored 2 becomes 3 and 3 is returned; any level cap
        // has to be checked by the caller.
        int num = PlayerPrefs.GetInt(SKILLHEAD + inf, 0);
        num++;
        PlayerPrefs.SetInt(SKILLHEAD + inf, num);
        Debug.Log(SKILLHEAD + inf + " " + num);
        return num;
    }

    public static int SetDiamondNum(int num)
    {
        PlayerPrefs.SetInt(PLAYER_DIAMONDS, num);
        // Returns the value read back after the write.
        return PlayerPrefs.GetInt(PLAYER_DIAMONDS, 0);
    }

    public static int GetDiamondNum()
    {
        return PlayerPrefs.GetInt(PLAYER_DIAMONDS, 0);
    }
}
