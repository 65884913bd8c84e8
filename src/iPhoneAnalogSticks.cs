/*
 * Splits touches into two virtual sticks: a touch that begins inside the bottom-left touch zone
 * drives movement, and one that begins anywhere else drives looking. Each stick stays bound to its
 * finger id until that finger ends or is cancelled. Stick input is pushed into fpsWalker and both
 * look components, and all three are then updated by hand after the touch loop, so they see this
 * frame's input.
 */
using System;
using UnityEngine;

[Serializable]
public class iPhoneAnalogSticks : MonoBehaviour
{
	public int touchZoneWidth = 60;
	public int touchZoneHeight = 60;
	private bool leftStickDown = false;
	private bool rightStickDown = false;
	private Rect leftStickBounds;
	private Vector2 leftStickCenter;
	/// <summary>
	/// -1 marks that no finger is bound to the stick.
	/// </summary>
	private int leftStickTouchId = -1;
	private int rightStickTouchId = -1;

	public virtual void Start ()
	{
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
		// Touch positions are measured from the screen's bottom-left, so this zone sits in that
		// corner.
		leftStickBounds = new Rect(0,0,touchZoneWidth, touchZoneHeight);
		leftStickCenter = new Vector2(touchZoneWidth * 0.5f, touchZoneHeight * 0.5f);
	}



	public virtual void Update ()
	{
		int nTouch = Input.touchCount;

		for (int t = 0; t < nTouch; t++) {
			Touch touch = Input.GetTouch(t);

			if (touch.phase == TouchPhase.Began) {
				if (!leftStickDown) {
					leftStickDown = IsThumbInsideBounds(touch.position, leftStickBounds);
					if (leftStickDown) {
						leftStickTouchId = touch.fingerId;
					}
				}
				if (!rightStickDown) {
					rightStickDown = !IsThumbInsideBounds(touch.position, leftStickBounds);
					if (rightStickDown) {
						rightStickTouchId = touch.fingerId;
					}
				}
			}
			else if (touch.phase == TouchPhase.Moved) {
				if (leftStickDown && leftStickTouchId == touch.fingerId) {
					Vector2 v = touch.position - leftStickCenter;
					Vector3 moveDir = new Vector3(v.x, 0, v.y);
					// Pixel offsets usually exceed 1, so this mostly reduces the vector to a pure
					// direction.
					if (moveDir.sqrMagnitude > 1) moveDir.Normalize();
					fpsWalker.SetMoveDirection(moveDir);
				}
				if (rightStickDown && rightStickTouchId == touch.fingerId) {
					look1.SetInput(touch.deltaPosition);
					look2.SetInput(touch.deltaPosition);
				}
			}
			else if (touch.phase == TouchPhase.Stationary) {
				// A held but unmoving look finger sends zero input instead of its last delta.
				if (rightStickDown && rightStickTouchId == touch.fingerId) {
					look1.SetInput(Vector2.zero);
					look2.SetInput(Vector2.zero);
				}
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				if (leftStickDown && leftStickTouchId == touch.fingerId) {
					leftStickDown = false;
					fpsWalker.SetMoveDirection(Vector3.zero);
					leftStickTouchId = -1;
				}
				if (rightStickDown && rightStickTouchId == touch.fingerId) {
					rightStickDown = false;
					look1.SetInput(Vector2.zero);
					look2.SetInput(Vector2.zero);
					rightStickTouchId = -1;
				}
			}
		}

		look1.CustomUpdate();
		look2.CustomUpdate();
		fpsWalker.CustomUpdate();
	}

	public virtual bool IsThumbInsideBounds (Vector2 touchPosition, Rect analogBounds) {
		return analogBounds.Contains(touchPosition);
	}

	public FPSWalkeriPhone fpsWalker;
	public MouseLookiPhone look1;
	public MouseLookiPhone look2;
}
