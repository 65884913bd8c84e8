/*
 * Schedules DestroyNow timeOut seconds after Awake; when detachChildren is set, children are
 * unparented first so they outlive the destroyed object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut = 1f;
    public bool detachChildren = false;

    //called when the script loads
    public virtual void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    //destroys itself immediately
    public virtual void DestroyNow()
    {
        if (detachChildren)
            transform.DetachChildren();

        DestroyObject(gameObject);
    }
}
