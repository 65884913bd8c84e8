// Stand-in for the MouseLookiPhone script of Unity's iPhone standard assets, written from its caller: each
// CustomUpdate turns its transform by the input set, x about y (yaw) and y about x (pitch), each scaled by its
// sensitivity (0 turns that axis off).
using UnityEngine;

public class MouseLookiPhone : MonoBehaviour
{
    public float sensitivityX = 0.5f;
    public float sensitivityY = 0.5f;
    Vector2 input;

    public void SetInput(Vector2 delta)
    {
        input = delta;
    }

    public void CustomUpdate()
    {
        transform.Rotate(new Vector3(-input.y * sensitivityY, input.x * sensitivityX, 0));
    }
}
