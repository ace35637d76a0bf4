/*
 * Holds editor settings for placing an object on a TileMap grid: a size, a pivot choice and a
 * cached tile size.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
    [ExecuteInEditMode]
    public class MoveObjectInGrid : MonoBehaviour {
        public Vector2 size = new Vector2(1, 1);
        public enum PivotPos { TopLeft, Center, BotLeft,half};
        public PivotPos pivotPos;
    	
        //Snap to TileMap's grid
        private TileMap tileMap;
        private Vector2 tileSizeInUnit;
    }
}
