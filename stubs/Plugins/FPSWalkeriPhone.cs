// Stand-in for the FPSWalkeriPhone script of Unity's iPhone standard assets, written from its caller: each
// CustomUpdate walks its CharacterController along the direction set, in its own space.
using UnityEngine;

public class FPSWalkeriPhone : MonoBehaviour
{
    public float speed = 6;
    Vector3 moveDirection;

    public void SetMoveDirection(Vector3 direction)
    {
        moveDirection = direction;
    }

    public void CustomUpdate()
    {
        CharacterController controller = GetComponent(typeof(CharacterController)) as CharacterController;
        controller.Move(transform.TransformDirection(moveDirection) * speed * Time.deltaTime);
    }
}
