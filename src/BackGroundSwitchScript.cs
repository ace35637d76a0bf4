/*
 * Swaps this placeholder, on enable, for the foreground or background prefab numbered by the
 * current level's backgroundPic, then destroys the placeholder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundSwitchScript : MonoBehaviour
{
    private int groundNum=1;
    private Level lel;

    void OnEnable()
    {
        var levelS = PlayerPrefs.GetString("currentlevel");
        Dictionary<string, Level> dic = UiManager._instance.levelcon.GetActorConfig_Dic();
        dic.TryGetValue(levelS, out lel);
        // If the saved level key is missing from the level table, groundNum stays 1, so Fore1 or
        // Bac1 is loaded.
        if (lel !=null)
        {
            groundNum = lel.backgroundPic;
        }

        // A name containing both "Fore" and "Bac" spawns both prefabs. Only the foreground copy is
        // moved to the first sibling slot.
        if (transform.name.Contains("Fore"))
        {
            var current_Game = Instantiate(Resources.Load("BcFrontGround/Fore"+ groundNum)) as GameObject;
            current_Game.transform.SetParent(transform.parent, false);
            current_Game.transform.SetSiblingIndex(0);
            Destroy(this.gameObject);
        }
        if (transform.name.Contains("Bac"))
        {
            var current_Game = Instantiate(Resources.Load("BcFrontGround/Bac"+ groundNum)) as GameObject;
            current_Game.transform.SetParent(transform.parent, false);
            current_Game.name = "Bac" + groundNum;
            Destroy(this.gameObject);
        }
    }
}
