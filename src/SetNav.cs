/*
 * Moves rightNav to a fixed 64-pixel inset when the screen is wider than 480 pixels.
 */
using System;
using UnityEngine;

[Serializable]
public class SetNav : MonoBehaviour
{
	public virtual void Start ()
	{
		if (Screen.width > 480) {
			rightNav.pixelInset = new Rect(925, 18, 64, 64);
		}
	}
	
	public GUITexture rightNav;
}
