using UnityEngine;
using UnityEngine.EventSystems;
using globalData;

/// <summary>
/// Drop target over the level's world area: a dragged inventory item dropped here creates its
/// block under the pointer and opens the rotate and confirm panel for it.
/// </summary>
public class upuszczenieItemu : MonoBehaviour, IDropHandler {

	//Odpowiada za umieszczenie przedmiotu z tabeli w świecie gry.

	public void OnDrop(PointerEventData eventData){
		if (dane.przeciaganyObiekt == null){
			return;
		}

		//Jeżeli poprzedni przedmiot nie został zatwierdzony, to zostaje zatwierdzony teraz.
		if (dane.obrotItemu.activeSelf){
			dane.obrotItemu.GetComponent<obrotItemu>().wylacz();
		}

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(eventData.position);
		if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity)){
			// The prefab carries the item's tag as its name; half a block (1.25) above the hit
			// point it stands on the surface.
			dane.stworzonyItem = Instantiate(Resources.Load("szescianyDoBudowania/" + dane.przeciaganyObiekt.tag), hit.point + hit.normal * 1.25f, Quaternion.identity) as GameObject;
			dane.ldi = dane.przeciaganyObiekt.GetComponent<loadDataItemu>();
			dane.obrotItemu.SetActive(true);
		}
	}
}
