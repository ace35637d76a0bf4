/*
 * Shows the linked ad hint panel while an object whose root is tagged Player is inside the
 * trigger. When it leaves, the panel hides 3 seconds later. Entering again within those 3 seconds
 * stops the pending hide, so the panel stays up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerAdTips : MonoBehaviour {
    /// <summary>
    /// The ads object.将做广告的面板拉到此处
    /// </summary>
  public GameObject m_AdsObject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
    private void OnTriggerEnter2D(Collider2D collision) {
        if (m_AdsObject != null && collision.transform.root.gameObject.CompareTag("Player")) {
            StopAllCoroutines();
            m_AdsObject.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (m_AdsObject != null && collision.transform.root.gameObject.CompareTag("Player")) {
            StartCoroutine(SetObjectDisable());
        }
    }
    IEnumerator SetObjectDisable() {
        yield return new WaitForSeconds(3.0f);
        m_AdsObject.SetActive(false);
    }
}
