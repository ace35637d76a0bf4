/*
 * Shows a 3-2-1-go countdown on the scene's Canvas, then runs the caller's action and destroys
 * itself. ReadyGo may be called before Start has reparented the object and found its Image, so the
 * coroutine polls every 0.1 s until inited is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class M321goScript : MonoBehaviour
{
    private Transform canvasTransform;
    private Image image;
    private bool inited = false;
    private float timeTodelay = 0.5f;
    void Start()
    {
        canvasTransform = GameObject.Find("Canvas").transform;
        transform.SetParent(canvasTransform, false);
        image = GetComponent<Image>();
        inited = true;
    }

    public void ReadyGo(System.Action act)
    {
        StartCoroutine(ReTransPic(act));
    }

    IEnumerator ReTransPic(System.Action act)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (inited)
            {
                image.sprite = Resources.Load("AllUi/321go/3", typeof(Sprite)) as Sprite;
                // Each number lasts timeTodelay (0.5 s), so the action fires about 1.5 s after
                // polling ends.
                yield return new WaitForSeconds(timeTodelay);
                image.sprite = Resources.Load("AllUi/321go/2", typeof(Sprite)) as Sprite;
                yield return new WaitForSeconds(timeTodelay);
                image.sprite = Resources.Load("AllUi/321go/1", typeof(Sprite)) as Sprite;
                yield return new WaitForSeconds(timeTodelay);
                image.sprite = Resources.Load("AllUi/321go/go", typeof(Sprite)) as Sprite;
                image.SetNativeSize();
                // The action runs first. Then the object is destroyed and break ends the loop.
                act(); Destroy(this.gameObject);
                break;
            }
        }
    }
}
