/*
 * Rating prompt: Start reports that it was shown, and each of the two button handlers records the
 * player's answer in PlayerData, calls UnityForAndroid and destroys the panel. AddCoin flies eight
 * coin icons along a generated path into the panel's coin label. Each arrival adds 300 to the
 * label, and 3000 coins are credited once all eight have landed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using BaseFramework;
using GameFramework;

public class ReAtUsScript : MonoBehaviour
{
    private Text textcons;
    private bool touched;
    static TweenCallback kp;
    void Start()
    {
        UnityForAndroid._instance.PingjiaPanelOut();
        var paret = transform.FindChild("ConBac").FindChild("Text");
        textcons = paret.GetComponent<Text>();
        
    }

    public void OnReatUs()
    {
        touched = true;
        PlayerData.Pingfen_Win();
        UnityForAndroid._instance.Pingjia_OK();
        UnityForAndroid._instance.Pingjia();
        Destroy(gameObject);
    }

    public void BackReatUs()
    {
        UnityForAndroid._instance.CustonFullary("rate_btn_cancel");
        PlayerData.Pingfen_no();
        Destroy(gameObject);
    }

    /// <summary>
    /// All coins start at the same spot. Each outer 0.1 s move goes to the position the coin
    /// already holds, so it acts only as a wait, staggered by 0.06 s per coin; path delays then
    /// grow by 0.05 s in the order the waits finish.
    /// </summary>
    private void AddCoin()
    {
        int launched = 0;
        int landed = 0;
        for (int i = 0; i < 8; i++)
        {
            GameObject jinbi = Instantiate(Resources.Load("UI_Items/jinbiFly")) as GameObject;
            jinbi.transform.SetParent(transform, false);
            jinbi.transform.localPosition = new Vector3(-213f, -213f, 0);
            jinbi.transform.DOLocalMove(new Vector3(-213f, -213f,0), 0.1f).OnComplete(() =>
            {
                jinbi.transform.DOLocalPath(GetVe3Path(jinbi.transform.localPosition, new Vector3(520f,380f,0)), 1, PathType.Linear, PathMode.Sidescroller2D, 10).SetDelay(0.05f * (launched++)).OnWaypointChange((int callnum) =>
                {
                    // landed counts the coins that reach the last waypoint; the eighth arrival
                    // credits the coins and closes the panel.
                    if (callnum == 6)
                    {
                        landed++;
                        textcons.text = (Mathf.CeilToInt( (300) ) + int.Parse(textcons.text)).ToString();
                        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget, transform.position, 0.5f);
                        Destroy(jinbi.gameObject);
                        if (landed == 8)
                        {
                            PlayerData.AddCoins(3000);
                            Destroy(this.gameObject);
                        }
                    }
                });
            }).OnKill(() =>
            {
            })
                .SetDelay(0.06f * i);
        }
    }

    /// <summary>
    /// Builds five intermediate points at fixed x offsets from the screen centre, rising in equal y
    /// steps of one fifth of the height gap, then the target. Example: from y -213 to 380 the step
    /// is 118.6, giving y -94.4, 24.2, 142.8, 261.4 and 380.
    /// </summary>
    private Vector3[] GetVe3Path(Vector3 ve1, Vector3 tarpos)
    {
        float speedy = (tarpos.y - ve1.y) / 5;
        Vector3[] ve = new Vector3[6];
        ve[0] = new Vector3(338 - Screen.width/2, (ve1.y + speedy), 0);
        ve[1] = new Vector3(352 - Screen.width / 2, (ve[0].y + speedy), 0);
        ve[2] = new Vector3(376 - Screen.width / 2, (ve[1].y + speedy), 0);
        ve[3] = new Vector3(430 - Screen.width / 2, (ve[2].y + speedy), 0);
        ve[4] = new Vector3(540 - Screen.width / 2, (ve[3].y + speedy), 0);
        ve[5] = tarpos;
        return ve;

    }
}
