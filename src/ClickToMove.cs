using UnityEngine;

[System.Serializable]
public class ClickToMove : MonoBehaviour
{

	public int smooth;
	public bool isMobile;
	private Vector3 targetPosition;

	// Update is called once per frame
	public virtual void  Update ()
	{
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
		// Each frame covers Time.deltaTime * smooth of the remaining gap: smooth 5 at 60 fps moves
		// 1/12 of it, and 1 or more snaps to the target.
		transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * smooth);
		// Height is forced after the lerp, so the lerp never changes it.
		Vector3 temp = transform.position;
		temp.y = -1.495814f;
		transform.position = temp;
	}
}
