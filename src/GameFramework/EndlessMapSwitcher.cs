/*
 * Builds an endless level by laying map sections end to end along x. Start turns every active
 * child into a hidden slot whose width comes from its Tilemap bounds, then PickOne places three
 * sections. Each placement moves the chosen section to the running MapLimit and adds its width to
 * that limit. Once the player's x passes a section's right edge, Update hides and frees that
 * section and appends one more.
 */
using System.Collections.Generic;
using UnityEngine;
using CreativeSpore.SuperTilemapEditor;

namespace GameFramework
{
    /// <summary>
    /// One reusable map section. SizeW and SizeH stay 0 when the child has no Tilemap, so such a
    /// section adds no length.
    /// </summary>
    public class EndlessSlot
    {
        public GameObject Template;
        public float SizeW;
        public float SizeH;
        public bool InUse;
    }

    public class EndlessMapSwitcher : MonoBehaviour
    {
        public GameObject ForFirstSlot;

        private List<EndlessSlot> MapTemplate = new List<EndlessSlot>();
        /// <summary>
        /// Right edge of the laid-out track, where the next section starts: with widths 20 and 30,
        /// sections land at 0 and 20 and the limit becomes 50.
        /// </summary>
        private float MapLimit = 0f;
        private PlayerController PC;

        // Use this for initialization
        void Start()
        {

            PC = FindObjectOfType<PlayerController>();
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject go = transform.GetChild(i).gameObject;
                if (go.activeSelf)
                {
                    EndlessSlot ES = new EndlessSlot();
                    go.SetActive(false);
                    Tilemap t = go.GetComponent<Tilemap>();
                    ES.Template = go;
                    ES.InUse = false;
                    ES.SizeW = 0f;
                    ES.SizeH = 0f;
                    if (t != null)
                    {
                        ES.SizeW = t.MapBounds.size.x;
                        ES.SizeH = t.MapBounds.size.y;
                    }
                    MapTemplate.Add(ES);
                }
            }
            PickOne(3, true);
        }


        void PickOne(int Count, bool First)
        {
            // When more sections are asked for than exist, only one is placed if ForFirstSlot is
            // set, and none otherwise.
            if (Count > MapTemplate.Count)
            {
                if (ForFirstSlot != null)
                {
                    Count = 1;
                }
                else
                {
                    return;
                }
            }
            while (--Count >= 0)
            {
                int rnd = 0;
                // The first pass of a first call, and any pass with one template, takes index 0.
                // Other passes take the ForFirstSlot name match once, clearing it, or else a
                // random free slot. If no name matches, index 0 is used and ForFirstSlot is kept.
                if ((!First) && (MapTemplate.Count > 1))
                {
                    if (ForFirstSlot != null)
                    {
                        for (int i = 0; i < MapTemplate.Count; i++)
                        {
                            if (MapTemplate[i].Template.name == ForFirstSlot.name)
                            {
                                rnd = i;
                                ForFirstSlot = null;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Redraws until it hits a slot not in use, so at least one slot must be
                        // free here. A slot freed in Update just before this call can be picked
                        // again.
                        while (true)
                        {
                            rnd = Random.Range(0, MapTemplate.Count);
                            if (!MapTemplate[rnd].InUse)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    First = false;
                }
                MapTemplate[rnd].InUse = true;
                Vector3 v3 = MapTemplate[rnd].Template.transform.position;
                v3.x = MapLimit;
                MapTemplate[rnd].Template.transform.position = v3;
                MapLimit += MapTemplate[rnd].SizeW;
                MapTemplate[rnd].Template.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (PC != null)
            {
                for (int i = 0; i < MapTemplate.Count; i++)
                {
                    if (MapTemplate[i].InUse)
                    {
                        if (PC.transform.position.x > MapTemplate[i].Template.transform.position.x + MapTemplate[i].SizeW)
                        {
                            MapTemplate[i].InUse = false;
                            MapTemplate[i].Template.SetActive(false);
                            PickOne(1, false);
                        }
                    }
                }
            }
        }
    }
}
