/*
 * Hands out at most one bullet at a time from the "GamePool" SpawnPool and parents it under the
 * "Effects" object. The static hasBullet flag stays set until DestroyBullet despawns the bullet.
 */
using UnityEngine;
using PathologicalGames;
public class BulletPool : MonoBehaviour
{
    public GameObject bulletObject;

    static public BulletPool _instance = null;
    private Transform parentTrans;
    /// <summary>
    /// Static, so the one-bullet limit holds across all BulletPool instances.
    /// </summary>
    static bool hasBullet = false;
    SpawnPool spawnPool;
    private bool hasEffect = true;
    
    public bool isDestroying;

    void Start()
    {
        parentTrans = GameObject.Find("Effects").transform;
        spawnPool = PoolManager.Pools["GamePool"];
    }
    void OnEnable()
    {
        // The first instance enabled becomes _instance; later ones keep running but are not
        // referenced by it.
        if (_instance == null)
        {
            _instance = this;
        }
    }
    
    void Update()
    {

    }



    public GameObject GetBullet()
    {
        if (hasBullet)
        {
            return null;
        }
        GameObject gam = spawnPool.Spawn(bulletObject).gameObject;
        gam = gam == null ? GameObject.Instantiate(Resources.Load("FinishedObjects/Bullet")) as GameObject : gam;
        if (gam != null)
        {
            gam.transform.parent = parentTrans;
            gam.SetActive(true);
            hasBullet = true;
            return gam;
        }
        return null;
    }
    


    public void DestroyBullet(GameObject gam, bool isdes = false)
    {
        // Clears the flag before despawning, so GetBullet can hand out the next bullet.
        hasBullet = false;
        isDestroying = false;
        spawnPool.Despawn(gam.transform);
    }
}
