/*
 * Alternates between snapping to a stored random position and requesting a new one, while a
 * one-finger drag can also translate the object.
 */
using UnityEngine;
using System.Collections;

	
[System.Serializable]
public class MoveGameObject : MonoBehaviour{
public bool waiting;
 public Vector3 randomPosition;
 public float moveDelay = 10;
  public float speed = 1;
public virtual void  FixedUpdate (){
		// While waiting, each physics step re-applies randomPosition, overriding any touch drag
		// applied in Update.
		if (waiting) {
		transform.position = randomPosition;
		} else {
		SendMessage("LerpCube"); 
		}
}
	 public virtual void Update(){
		if (Input.touches.Length > 0)
		        {
		        if (Input.touches[0].phase == TouchPhase.Moved)
		        {
		            var touch = Input.touches[0];
		            var x = touch.deltaPosition.x * speed * Time.deltaTime;
		            var y = touch.deltaPosition.y * speed * Time.deltaTime;
		 
		            transform.Translate(new Vector3(x, y, 0));
		        }
		    }
		}

	 public virtual IEnumerator LerpCube()
	 {
	 randomPosition = new Vector3(
	 		Random.Range(-1, -7),
	 		gameObject.transform.position.y, 
	 		Random.Range(3, 18)
	 		);
	 waiting = true;
	 // Integer range, so the wait is 5, 6 or 7 whole seconds before FixedUpdate sends LerpCube
	 // again.
	 yield return new WaitForSeconds(Random.Range(5, 8));
 waiting = false;
	 }
}
