/*
 * Snaps this object against whatever it finds within 5 units along its four local horizontal
 * directions, once at start. All four rays are cast before any move, so each placement uses hits
 * from the starting position. When several rays hit, later blocks overwrite the position: right
 * wins over left, back and forward.
 */
using UnityEngine;

public class przyblizSzescian : MonoBehaviour {
	float ilePrzesunac=2.5f;

	// Use this for initialization
	void Start () {

		RaycastHit pierwszyRaycast;
		Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out pierwszyRaycast, 5);

		RaycastHit drugiRaycast;
		Physics.Raycast(transform.position, transform.TransformDirection(Vector3.back), out drugiRaycast, 5);

		RaycastHit trzeciRaycast;
		Physics.Raycast(transform.position, transform.TransformDirection(Vector3.left), out trzeciRaycast, 5);

		RaycastHit czwartyRaycast;
		Physics.Raycast(transform.position, transform.TransformDirection(Vector3.right), out czwartyRaycast, 5);

		// The new position is the hit object's transform position plus the surface normal times
		// the offset, e.g. position (10,0,0), normal (-1,0,0) and offset 2.5 give (7.5,0,0). The
		// else branch runs only when this object's tag contains "x2" and the left-hand test fails.
		if (pierwszyRaycast.collider != null){
			if((pierwszyRaycast.collider.name.Contains("c_") && !pierwszyRaycast.collider.tag.Contains("x2") && !transform.name.Contains("x2")) || !transform.tag.Contains("x2")){
				ilePrzesunac=2.5f;
				transform.position = pierwszyRaycast.transform.position + (pierwszyRaycast.normal * ilePrzesunac);
			}else{
				ilePrzesunac=2.5f;
				transform.position = pierwszyRaycast.transform.position + (pierwszyRaycast.normal * ilePrzesunac)+new Vector3(1.25f,0,0);
			}
		}

		if (drugiRaycast.collider != null){
			if((drugiRaycast.collider.name.Contains("c_") && !drugiRaycast.collider.tag.Contains("x2") && !transform.name.Contains("x2")) || !transform.tag.Contains("x2")){
				ilePrzesunac=2.5f;
				transform.position = drugiRaycast.transform.position + (drugiRaycast.normal * ilePrzesunac);
			}else{
				ilePrzesunac=2.5f;
				transform.position = drugiRaycast.transform.position + (drugiRaycast.normal * ilePrzesunac)+new Vector3(-1.25f,0,0);
			}
		}
	
		// For an "x2" object, side hits keep the normal but widen the offset to 3.75. Forward and
		// back hits instead add a world-x shift of 1.25 or -1.25.
		if (trzeciRaycast.collider != null){
			if((trzeciRaycast.collider.name.Contains("c_") && !trzeciRaycast.collider.tag.Contains("x2") && !transform.name.Contains("x2")) || !transform.tag.Contains("x2")){
				ilePrzesunac=2.5f;
			}else{
				ilePrzesunac=3.75f;
			}
			transform.position = trzeciRaycast.transform.position + (trzeciRaycast.normal * ilePrzesunac);
		}

		if (czwartyRaycast.collider != null){
			if((czwartyRaycast.collider.name.Contains("c_") && !czwartyRaycast.collider.tag.Contains("x2") && !transform.name.Contains("x2")) || !transform.tag.Contains("x2")){
				ilePrzesunac=2.5f;
			}else{
				ilePrzesunac=3.75f;
			}
			transform.position = czwartyRaycast.transform.position + (czwartyRaycast.normal * ilePrzesunac);
		}

	}
	
}
