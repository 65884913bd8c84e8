/*
 * Keeps this object directly below parentCamera, lightDistance units lower on y, recomputed every
 * frame.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraLight : MonoBehaviour
{
	public virtual void Start ()
	{
		// Cached here; updatePosition relies on Start having run first.
		thisTransform = transform;
	}
	
	public virtual void Update ()
	{
		updatePosition();
	}
	
	public virtual void updatePosition ()
	{
		Vector3 p = parentCamera.position;
		p.y -= lightDistance;
		thisTransform.position = p;
	}
	
	public Transform parentCamera;
	public float lightDistance = 1;
	private Transform thisTransform;
}
