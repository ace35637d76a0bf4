/*
 * Turns an object into a one-shot question block. Start loads from Resources only the bonus prefab
 * that matches myProp. When a PlayerHead collider enters the trigger, the block spawns that bonus
 * one unit above itself, plays two sounds, shows a pooled coin effect and swaps the BlockQuestion
 * sprite for the AfterUseBlock sprite. The prefab loaded in Start is the one instantiated later,
 * so myProp should change in between only through the name override.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

public class Prop : MonoBehaviour
{

    public enum PropSpawn
    {
        coin,
        gem,
        mushroom,
        magnet,
        bow,
        HP,
        props_run,
        fullpower,
        addTime
    };

    public PropSpawn myProp;

    /// <summary>
    /// Only the field that matches myProp gets loaded. The others stay null.
    /// </summary>
    private GameObject coin;
    private GameObject gem;
    private GameObject mushroom;
    private GameObject magnet;
    private GameObject bow;
    private GameObject hp;
    private GameObject props_run;
    private GameObject fullpower;
    private GameObject addtime;

    private GameObject go;

    /// <summary>
    /// Second guard, set once a bonus has been spawned, so SpawnRandomBonus creates at most one
    /// object.
    /// </summary>
    private bool isBoundBlock = false;

    private Transform move;
    private Transform move2;

    private bool isTriggered = false;//每个道具只能被触发一次

    void Start()
    {
        // FindChild searches direct children by name. The trigger handler later toggles both
        // children's sprite renderers.
        move = this.transform.FindChild("BlockQuestion");
        move2 = this.transform.FindChild("AfterUseBlock");

        switch (myProp)
        {
            case PropSpawn.coin:
                coin = Resources.Load("FinishedObjects/Coin") as GameObject;
                break;

            case PropSpawn.gem:
                gem = Resources.Load("FinishedObjects/middleCons") as GameObject;
                break;

            case PropSpawn.mushroom:
                mushroom = Resources.Load("FinishedObjects/Mushroom") as GameObject;
                break;

            case PropSpawn.magnet:
                magnet = Resources.Load("FinishedObjects/Prop_Magnet") as GameObject;
                break;
            case PropSpawn.bow:
                bow = Resources.Load("FinishedObjects/ArrowItem") as GameObject;
                break;
            case PropSpawn.HP:
                hp = Resources.Load("FinishedObjects/HP") as GameObject;
                break;
            case PropSpawn.fullpower:
                fullpower = Resources.Load("FinishedObjects/FullPowerProp") as GameObject;
                break;
            case PropSpawn.props_run:
                props_run = Resources.Load("FinishedObjects/Props_Run") as GameObject;
                break;
            case PropSpawn.addTime:
                addtime = Resources.Load("FinishedObjects/addTime") as GameObject;
                break;
            default:
                break;
        }

        // Puts the block on layer index 8 at start, whatever layer it had in the editor.
        transform.gameObject.layer = 8;

        // Runs after the switch, so any object whose name contains "fullpower" spawns
        // FullPowerProp, whatever myProp was set to in the inspector.
        if (transform.name.Contains("fullpower"))
        {
            myProp = Prop.PropSpawn.fullpower;
            fullpower = Resources.Load("FinishedObjects/FullPowerProp") as GameObject;
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "PlayerHead")
        {
            if (isTriggered == true)
                return;
            // The flag is set before spawning, so later head hits return at once.
            isTriggered = true;
            SpawnRandomBonus();
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_touchtop, this.transform.position,1);
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_questionstone,this.transform.position,1);

            var coin = EffectsPool._instance.GetDingCoinEffect();
            // The pool may return no effect. The sprite swap below still happens.
            if (coin != null)
            {
                coin.SetActive(true);
                coin.transform.position = this.transform.position + new Vector3(0, 1);
            } 
            move.gameObject.GetComponent<SpriteRenderer>().enabled = false;
            move2.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    void SpawnRandomBonus()
    {
        if (isBoundBlock == true)
        {
            return;
        }

        switch (myProp)
        {
            case PropSpawn.coin:
                go = Instantiate(coin);
                break;

            case PropSpawn.gem:
                go = Instantiate(gem);
                break;

            case PropSpawn.mushroom:
                go = Instantiate(mushroom);
                break;

            case PropSpawn.magnet:
                go = Instantiate(magnet);
                break;
            case PropSpawn.bow:
                go = Instantiate(bow);
                break;
            case PropSpawn.HP:
                go = Instantiate(hp);
                break;
            case PropSpawn.props_run:
                go = Instantiate(props_run);
                break;
            case PropSpawn.fullpower:
                go = Instantiate(fullpower);
                break;
            case PropSpawn.addTime:
                go = Instantiate(addtime);
                break;
            default:
                break;
        }
        isBoundBlock = true;
        // Placed one unit above the block and made its child, so it moves with the block.
        go.transform.position = this.transform.position + new Vector3(0, 1);
        go.transform.SetParent(this.transform);
    }
}
