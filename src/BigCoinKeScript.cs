using UnityEngine;

/// <summary>
/// BigConin 选择颜色以后 生成的BigCoin是什么颜色的
/// </summary>
public class BigCoinKeScript : MonoBehaviour
{
    public string name = "BigCoin1";
	// Use this for initialization
	void Start () {
	    var a= Instantiate(Resources.Load("FinishedObjects/bigCons")) as GameObject;
        a.transform.SetParent(transform.parent,false);
        a.transform.position = transform.position;
	    a.name = name;
        Destroy(gameObject);
	}
}
