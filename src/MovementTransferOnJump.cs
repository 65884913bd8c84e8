/*
 * Serializable enumeration of four values, numbered 0 to 3, for how movement carries over on a
 * jump.
 */
using System;

[System.Serializable]
public enum MovementTransferOnJump
{
	None = 0,
	InitTransfer = 1,
	PermaTransfer = 2,
    PermaLocked = 3,
}
