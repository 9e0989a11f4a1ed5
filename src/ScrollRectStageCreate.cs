/*
 * While the scroll view is dragged, this adds copies of model under the content until there are
 * maxCount children. A copy is added when the content width beyond the current horizontal offset
 * falls below one child's width plus 300. Each new child is passed to the listener.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectStageCreate : MonoBehaviour, IDragHandler {
	public int maxCount;
	public GameObject model;
	public ScrollRect target;
	private Action<GameObject> onCreate;

	public void SetListener(Action<GameObject> _ls){
		this.onCreate = _ls;
	}

	public void OnDrag (PointerEventData _eventData)
	{
		int childrenCount = target.content.childCount;
		if (childrenCount >= maxCount) {
			return;
		}

		// The width comes from the last child, and with no children it stays -1, so the threshold
		// becomes 299.
		float oneWidth = -1;
		for (int i = 0; i < childrenCount; i++) {
			RectTransform rect = target.content.GetChild (i) as RectTransform;
			oneWidth = rect.sizeDelta.x;
		}

		if (target.content.sizeDelta.x - Mathf.Abs(target.content.anchoredPosition.x) < oneWidth + 300) {
			this.CreateOneChild ();
		}
	}

	private void CreateOneChild(){
		GameObject child = GameObject.Instantiate (model);
		child.transform.SetParent (target.content);
		child.transform.localScale = Vector3.one;
		child.transform.localEulerAngles = Vector3.zero;
		child.SetActive (true);
		if (this.onCreate != null) {
			this.onCreate (child);
		}
	}


}
