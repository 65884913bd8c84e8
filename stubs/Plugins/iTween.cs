// Stand-in for the iTween plug-in's ShakePosition, written from its callers: for the given time the target
// jitters by up to +-amount on each axis every frame, then it is put back where it was.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount, rest;
    float until;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.GetComponent(typeof(iTween)) as iTween;
        if (shake == null)
        {
            shake = (iTween)target.AddComponent(typeof(iTween));
            shake.rest = target.transform.position;
        }
        shake.amount = amount;
        shake.until = Time.time + time;
    }

    void Update()
    {
        if (Time.time >= until)
        {
            transform.position = rest;
            Destroy(this);
            return;
        }
        transform.position = rest + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y),
            Random.Range(-amount.z, amount.z));
    }
}
