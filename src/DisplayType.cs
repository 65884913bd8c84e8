/*
 * Serializable enumeration of three display kinds, numbered 0 to 2: normal and two retina values.
 */
using System;
[System.Serializable]
public enum DisplayType
{
        normal = 0,
        retinaIPhone = 1,
        retinaIpad = 2,
}
