// Stand-in for CreativeSpore's SuperTilemapEditor (namespace CreativeSpore.SuperTilemapEditor): the Tilemap component,
// of which the game reads only MapBounds (the map's extent in local units). There are no tiles here: the bounds are
// the map's data, set in the level part's prefab JSON as "mapBounds": [cx, cy, cz, sx, sy, sz].
using UnityEngine;

namespace CreativeSpore.SuperTilemapEditor
{
    public class Tilemap : MonoBehaviour
    {
        [SerializeField] Bounds mapBounds;

        public Bounds MapBounds
        {
            get { return mapBounds; }
        }
    }
}
