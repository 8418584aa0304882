/*
 * Lets a UI element be dragged while globalData.dane.moznaPrzeciagac is set, and puts it back
 * under its original parent when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class systemDragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	GameObject mojGameObj;
	GameObject mojChild;
	Vector3 poczatkowaPozycja;

	public void OnBeginDrag(PointerEventData eventData){
		if (globalData.dane.moznaPrzeciagac){
			mojGameObj = transform.parent.gameObject;
			globalData.dane.przeciaganyObiekt = this.gameObject;
			globalData.dane.przeciaganyObiekt.transform.SetParent(transform.root);
			// Turning off blocksRaycasts lets pointer events reach whatever lies under the dragged
			// element.
			transform.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
	}

	public void OnDrag(PointerEventData eventData){
		if (globalData.dane.moznaPrzeciagac){
			globalData.dane.przeciaganyObiekt.transform.position = new Vector3(eventData.position.x, eventData.position.y);
		}
	}
	
	public void OnEndDrag(PointerEventData eventData){
		if (globalData.dane.przeciaganyObiekt != null && globalData.dane.moznaPrzeciagac){
			// Returns the element to the parent saved at drag start, snapped to that parent's
			// local origin.
			globalData.dane.przeciaganyObiekt.transform.SetParent(mojGameObj.transform);
			globalData.dane.przeciaganyObiekt.transform.localPosition=Vector3.zero;
			transform.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		}
	}
}
