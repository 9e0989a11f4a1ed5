/*
 * When a drag on the scroll view ends, this finds the active content child nearest the viewport.
 * It tweens the content with DOTween so that child lands on the viewport position, then passes the
 * child's index to the listener set by SetListener.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

public class ScrollRectAutoCenter : MonoBehaviour, IEndDragHandler {
	public ScrollRect target;
	public bool ishorizontal = true;
	private Action<int> onCenterChild;

	public void OnEndDrag (PointerEventData _eventData) {
		if(target == null || target.content == null) {
			return;
		}

		this.BeginCenter ();
	}

	public void SetListener(Action<int> _ls){
		this.onCenterChild = _ls;
	}

	private void BeginCenter() {
		int child = this.CalcCenterChild ();
		this.MoveContent (child);
		if(this.onCenterChild != null){
			this.onCenterChild (child);
		}
	}

	private int CalcCenterChild() {
		if (ishorizontal) {
			// A positive x offset when horizontal, or a negative y offset when vertical, picks
			// child 0 without measuring distances.
			if (target.content.anchoredPosition.x > 0) {
				return 0;
			}
		}
		if (!ishorizontal) {
			if (target.content.anchoredPosition.y < 0) {
				return 0;
			}
		}

		int childCount = 0;
		for (int i = 0; i < target.content.childCount; i++) {
			if (target.content.GetChild (i).gameObject.activeSelf) {
				childCount++;
			}
		}

		int index = 0;
		float dis = float.MaxValue;
		// Counting down the active children stops the loop after the last one, and ties keep the
		// earlier index.
		for (int i = 0; i < target.content.childCount && childCount > 0; i++) {
			RectTransform rectChild = target.content.GetChild (i) as RectTransform;
			if (!rectChild.gameObject.activeSelf) {
				continue;
			}
			childCount--;
			float currentDis = Vector3.Distance (target.viewport.position, rectChild.position);
			if (currentDis < dis) {
				dis = currentDis;
				index = i;
			}
		}
		return index;
	}

	public void MoveContent(int _child) {
		Transform child = target.content.GetChild (_child);
		// Adding the viewport-minus-child world offset to the content position moves the child
		// onto the viewport in 0.3 seconds.
		Vector3 offset = target.viewport.position - child.position;
		offset += target.content.position;
		target.content.DOMove (offset, 0.3f);
	}
}
