/*
 * Each frame, copies objectToFollow's position plus a fixed offset onto this object.
 */
using UnityEngine;

[System.Serializable]
public class FollowShadow : MonoBehaviour {
public Transform objectToFollow;
public Vector3 offset;

    public virtual void Update() {
    transform.position = objectToFollow.position + offset;
    }
}
