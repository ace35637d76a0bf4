/*
 * Keeps per-level fruit counts and checkpoint indices in two int arrays loaded from PlayerPrefsX
 * in Initialize. Each update writes the whole array back.
 */
using UnityEngine;
using BaseFramework;
namespace GameFramework
{
    public class MyPlayerManager : Singleton<MyPlayerManager>
    {
        public int[] playerFruitArray;
        public int[] currentCheckPointArray;

        protected override void Initialize()
        {
            playerFruitArray = PlayerPrefsX.GetIntArray("PlayerFruitLevel", 0, 100);
            // Both arrays are read with 100 entries. Checkpoints default to -1 and fruit to 0.
            currentCheckPointArray = PlayerPrefsX.GetIntArray("CurrentCheckPointLevel", -1, 100);
        }


        public void UpdateFruit(int id, int numFruit)
        {
            playerFruitArray[id] = numFruit;
            PlayerPrefsX.SetIntArray("PlayerFruitLevel", playerFruitArray);
        }

        public void UpdateCurrentCheckPoint(int id, int currentCheckPoint)
        {
            currentCheckPointArray[id] = currentCheckPoint;
            PlayerPrefsX.SetIntArray("CurrentCheckPointLevel", currentCheckPointArray);
        }
    }
}
