using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A touch area that tells, at the end of a drag, which way it went.</summary>
public class TouchArea : MonoBehaviour, IDragHandler, IEndDragHandler
{
	public Action OnDragtoRight;
	public Action OnDragtoLeft;
	private float dragDistance;

	public void OnDrag(PointerEventData _eventData)
	{
		dragDistance += _eventData.delta.x;
	}

	public void OnEndDrag(PointerEventData _eventData)
	{
		Action onDragged = dragDistance > 0f ? OnDragtoRight : dragDistance < 0f ? OnDragtoLeft : null;
		dragDistance = 0f;
		if (onDragged != null)
			onDragged();
	}
}
