/*
 * Turns a horizontal ScrollRect into an endless loop by recycling its content children. After one
 * frame of layout, it turns off the layout group and the size fitter so the children keep the
 * positions it gives them, and it caches them in sibling order. On each scroll change it moves the
 * child at one end to the other end once the far end has come inside the viewport.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollRect))]
public class InfinityHorizontalLayoutGroup : MonoBehaviour
{
	RectTransform containerRectTransform;
	RectTransform scrollRectTransform;
	HorizontalLayoutGroup horiLayoutGroup;
	ContentSizeFitter contentSizeFitter;
	ScrollRect scrollRect;
	List<RectTransform> listChild = new List<RectTransform>();

	Vector2 startPosition;
	void Start()
	{
		StartCoroutine(Init());
	}
	IEnumerator Init()
	{
		// Waiting for the end of the frame lets the layout group place the children before it is
		// disabled.
		yield return new WaitForEndOfFrame();
		scrollRect = this.transform.GetComponent<ScrollRect>();
		scrollRect.onValueChanged.AddListener(ScrollCallback);
		scrollRectTransform = scrollRect.GetComponent<RectTransform>();
		containerRectTransform = scrollRect.content.GetComponent<RectTransform>();
		contentSizeFitter = scrollRect.content.GetComponent<ContentSizeFitter>();
		contentSizeFitter.enabled = false;
		horiLayoutGroup = scrollRect.content.GetComponent<HorizontalLayoutGroup>();
		horiLayoutGroup.enabled = false;
		for (int i = 0; i < scrollRect.content.transform.childCount; i++)
		{
			Transform child = scrollRect.content.transform.GetChild(i);
			RectTransform childTransform = child.GetComponent<RectTransform>();
			listChild.Add(childTransform); 
		}
		startPosition = containerRectTransform.anchoredPosition;
	}

	void ScrollCallback(Vector2 data)
	{
		Vector2 currentPosition = containerRectTransform.anchoredPosition;
		// startPosition is overwritten at the end of every callback, so this is the movement since
		// the last change. A negative value means the content moved left.
		float moveDistance = currentPosition.x - startPosition.x;

		if (moveDistance < 0)
		{
			Vector3[] scrollWorldCorners = new Vector3[4];
			scrollRectTransform.GetWorldCorners(scrollWorldCorners);

			Vector3[] childWorldCorners = new Vector3[4];
			listChild[listChild.Count - 1].GetWorldCorners(childWorldCorners);
            //右侧Child x  = scrollWorldCorners[3].x
            if (childWorldCorners[3].x <= scrollWorldCorners[3].x)
            {
                listChild[0].SetAsLastSibling();
                // With 100-wide children, spacing 10 and the last child at x 400, the recycled
                // first child lands at x 510.
                listChild[0].anchoredPosition = new Vector2(listChild[listChild.Count - 1].anchoredPosition.x + listChild[0].sizeDelta.x + horiLayoutGroup.spacing, listChild[0].anchoredPosition.y);
                for (int i = 0; i < listChild.Count; i++)
				{
					// The cache is rebuilt from the new sibling order, so index 0 and the last
					// index always match the visual ends.
					listChild[i] = containerRectTransform.GetChild(i).GetComponent<RectTransform>();
				}
			}
		}
		else
		{
			Vector3[] scrollWorldCorners = new Vector3[4];
			scrollRectTransform.GetWorldCorners(scrollWorldCorners);

			Vector3[] childWorldCorners = new Vector3[4];
			listChild[0].GetWorldCorners(childWorldCorners);
            //左侧child x = scrollWorldCorners[0].x
            if (childWorldCorners[0].x >= scrollWorldCorners[0].x)
            {
                listChild[listChild.Count - 1].SetAsFirstSibling();
                // Mirror of the left case. With the first child at x 0, width 100 and spacing 10,
                // the moved last child lands at x -110.
                listChild[listChild.Count - 1].anchoredPosition = new Vector2(listChild[0].anchoredPosition.x - listChild[0].sizeDelta.x - horiLayoutGroup.spacing, listChild[listChild.Count - 1].anchoredPosition.y);
                for (int i = 0; i < listChild.Count; i++)
				{
					listChild[i] = containerRectTransform.GetChild(i).GetComponent<RectTransform>();
				}
			}
		}
		startPosition = currentPosition;
	}
}
