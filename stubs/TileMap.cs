// Stand-in for the editor-side tile map component TileMap (global namespace) that some platform scripts look up with
// FindObjectOfType in the editor: it holds the tile size in pixels and the pixels-per-unit scale.
using UnityEngine;

public class TileMap : MonoBehaviour
{
    public Vector2 tileSize;
    public float pixelsToUnits;
}
