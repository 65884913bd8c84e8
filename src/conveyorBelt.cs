/*
 * Scrolls ab's main texture vertically by building a looping animation clip at runtime that drives
 * the material's texture y offset from 0 to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class conveyorBelt : MonoBehaviour
{
	public virtual void Start ()
	{
		mat = ab.renderer.material;
		Animation animationTemp = (Animation)ab.AddComponent(typeof (Animation));
		AnimationClip panAnimation = new AnimationClip();
		panAnimation.name = "test";
		// One cycle lasts 1/scrollSpeed seconds: the default of 0.1 gives 10 seconds.
		AnimationCurve uCurve = AnimationCurve.Linear(0,0, 1f/scrollSpeed, 1);
		panAnimation.SetCurve("", typeof(Material), "_MainTex.offset.y", uCurve);
		animationTemp.AddClip(panAnimation, panAnimation.name);
		animationTemp.wrapMode = WrapMode.Loop;
		animationTemp.Play(panAnimation.name);
	}
	
	public float scrollSpeed = 0.1f;
	public GameObject ab;
	private Material mat;
}
