/*
 * Holds the level list as a ScriptableObject asset and indexes it by each level's Name text,
 * keeping the first entry for a duplicate name; GetActorConfig_Dic refreshes that index on every
 * call and returns the dictionary itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelConfig : ScriptableObject
{

    public List<Level> Level1 = new List<Level>();

    private Dictionary<string, Level> levelo = new Dictionary<string, Level>();

    public void Init()
    {
        foreach (Level p in Level1)
        {
            if (!levelo.ContainsKey(p.Name.ToString()))
            {
                levelo.Add(p.Name.ToString(), p);
            }
        }
    }

    public Dictionary<string, Level> GetActorConfig_Dic()
    {
        this.Init();

        return levelo;
    }
}
