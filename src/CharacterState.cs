/*
 * Serializable enumeration of five character states, Idle through Jumping, numbered 0 to 4.
 */
using System;

[System.Serializable]
public enum CharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}
