/*
 * Holds the static reward state and rolls rewards at random. GetRewardType picks a kind, and a
 * GetRewardNumber variant picks an amount. Callers store the results in the start or fail fields.
 */
using UnityEngine;

public class Reward
{
	//reward to present
	public static RewardType startRewardType = RewardType.coin;
	//result represents the type of reward
	private static RewardType type;
	//result represents the count of reward
	private static int count;
	//control the condition of reward
	public static bool hasStartReward = false;
	public static bool hasFailReward = false;

	public static int startRewardNumber;
	public static int failRewardNumber;

	//the RewardType of ads
	public enum RewardType : int
	{
		arrow = 0,
		time = 1,
		coin = 2,
		hp = 3
	}

	public static RewardType failRewardType = RewardType.coin;

	public static RewardType GetRewardType (int range)
	{
		// Integer Random.Range excludes its upper bound, so range 3 yields arrow, time or coin,
		// and only range 4 can yield hp.
		int random = Random.Range(0, range);
		switch(random)
		{
		case 0:
			type = RewardType.arrow;
			break;
		case 1:
			type = RewardType.time;
			break;
		case 2:
			type = RewardType.coin;
			break;
		case 3:
			type = RewardType.hp;
			break;
		default:
			break;
		}
		// Arrow falls back to time when the playing panel reports that no arrows can be added.
		if(random == 0 && !PlayingPanenScript._instance.GetCanAddArrows())
		{
			type = RewardType.time;
		}

		return type;
	}

	public static int GetRewardNumber (RewardType type)
	{
		switch(type)
		{
		case RewardType.arrow:
			// Start amounts are 3 to 5 arrows, 20 time or 50 to 89 coins; the fail table roughly
			// doubles them.
			count = Random.Range (3, 6);
			break;
		case RewardType.time:
			count = 20;
			break;
		case RewardType.coin:
			count = Random.Range (50, 90);
			break;
		default:
			break;
		}
		return count;
	}

	public static int GetRewardNumber_fail (RewardType type)
	{
		switch(type)
		{
		case RewardType.arrow:
			count = Random.Range(7, 11);
			break;
		case RewardType.time:
			count = 40;
			break;
		case RewardType.coin:
			count = Random.Range(100, 150);
			break;
		case RewardType.hp:
			count = 2;
			break;
		default:
			break;
		}
		return count;
	}
}
