/*
 * One level entry of LevelConfig: its name ("world,level", "0,0" for the tutorial, or a reward
 * strip), background (1 forest, 2 desert, 3 castle), the SubLevel parts laid end to end, the
 * player's start height, the camera height and bounds, and the time limit in seconds.
 */
using System;

[Serializable]
public class Level
{
    public string Name;
    public int backgroundPic;
    public string[] parts;
    public float playerHeight;
    public float cameraheight;
    public float cameraBoundMax;
    public float cameraBoundMin;
    public float LimitedTime;
}
