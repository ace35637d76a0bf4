/*
 * Picks a starting reward through Reward.GetRewardType(3) and takes its amount. It marks that a
 * start reward exists, shows the matching icon and writes the amount to getText.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework;

public class ReStartnoHasSavedScript : MonoBehaviour
{
    public GameObject[] IconsObjects;
    public Text getText;

    void Start()
    {
        Reward.startRewardType = Reward.GetRewardType(3);

        Reward.startRewardNumber = Reward.GetRewardNumber(Reward.startRewardType);
        Reward.hasStartReward = true;

        // Icon slots are coin 0, arrow 1 and time 3. Any other type shows no icon, but the amount
        // is still written.
        switch (Reward.startRewardType)
        {
            case Reward.RewardType.arrow:
                IconsObjects[1].SetActive(true);
                break;
            case Reward.RewardType.coin:
                IconsObjects[0].SetActive(true);
                break;
            case Reward.RewardType.time:
                IconsObjects[3].SetActive(true);
                break;
            default:
                break;
        }
        getText.text = Reward.startRewardNumber.ToString();
    }

    public void CloseButtonClick()
    {
    }
}
