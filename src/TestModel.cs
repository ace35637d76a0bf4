/*
 * Debug panel actions: one sends the player to the reward levels, and another adds 1000 coins
 * through PlayerData.
 */
using UnityEngine;

/// <summary>
/// 测试模式，游戏通关操作，金币增加测试
/// </summary>
public class TestModel : MonoBehaviour {

    public void GotoRunModel() {
        // 到跑酷模式
        FindObjectOfType<PlayerController>().GoToRewardLevels();
    }

    public void AddMoney() {
        // 增加1000金币
        PlayerData.AddCoins(1000);
    }

    // 通关
    public void WinTheGame() {
    }
}
