using UnityEngine;

[System.Serializable]
public class MoveToGameObject : MonoBehaviour {
	public float smooth;
	private Vector3 targetPosition;
	public GameObject target;

	// Update is called once per frame
	public virtual void Update () {
		if (Input.GetKeyDown(KeyCode.Mouse0)) {
			//create a plane through the object's position whose normal points to +Y:
			Plane plane = new Plane(Vector3.up, transform.position);
			//create a ray from the mousePosition
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			//plane.Raycast returns the distance from the ray start to the hit point 
			float distance = 0; 
			if (plane.Raycast(ray, out distance)){				
				//get the hit point:
				Vector3 hitPoint = ray.GetPoint(distance);
				targetPosition = ray.GetPoint(distance);
				Quaternion rotation = Quaternion.LookRotation(hitPoint - transform.position);
				transform.rotation = rotation; 
			}
			
		}
		// A fresh turn rate from 0.3 to 1 each frame makes the turn toward target uneven.
		float turnRate = Random.Range(0.3f, 1.0f);
		// Movement always heads to target, not the clicked point; the 0.1 factor closes about
		// 1/600 of the gap per frame at 60 fps.
		transform.position = Vector3.Lerp(transform.position, target.transform.position, Time.deltaTime * 0.1f);
		Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * turnRate);
	}

}
