/*
 * Forwards drag input on this UI object to an EnhanceScrollView. Each drag delta goes to
 * OnDragEnhanceViewMove, and the end of a drag goes to OnDragEnhanceViewEnd. Until SetScrollView
 * is called, drags only get the base EventTrigger handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UDragEnhanceView : EventTrigger
{
	EnhanceScrollView enhanceScrollView;
	public void SetScrollView(EnhanceScrollView view)
	{
		enhanceScrollView = view;
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
	}

	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);

		if (enhanceScrollView != null)
		{
			enhanceScrollView.OnDragEnhanceViewMove(eventData.delta);
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		if (enhanceScrollView != null)
		{
			enhanceScrollView.OnDragEnhanceViewEnd();
		}
	}
}
