/*
 * Slides this object along world x at speed units per second, scaled by frame time so the motion
 * does not depend on frame rate.
 */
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
		Vector3 temp = transform.position;
		temp.x += Time.deltaTime * speed;
		transform.position = temp;
	}
	public float speed = 0.5f;
}
