/*
 * Serializable enumeration of seven touch-control states, numbered 0 to 6, from waiting for a
 * first touch to waiting for no fingers.
 */
using System;
[System.Serializable]
public enum ControlState
{
        WaitingForFirstTouch = 0,
       WaitingForSecondTouch = 1,
          MovingCharacter = 2,
       WaitingForMovement = 3,
          ZoomingCamera = 4,
          RotatingCamera = 5,
       WaitingForNoFingers = 6,
}
