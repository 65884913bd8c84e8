using System;
using UnityEngine;

[Serializable]
public class CameraMovement : MonoBehaviour
{

	public virtual void Update ()
	{
		moveCamera();
	}
	
	public virtual void moveCamera ()
	{
		// Frame-rate independent: at speed 0.5 the camera moves 0.5 units along x per second.
		float amount = Time.deltaTime * speed;
		float newPos = transform.position.x + amount;
		Vector3 temp = transform.position;
		temp.x = newPos;
		transform.position = temp;
	}
	public float speed = 0.5f;
}
