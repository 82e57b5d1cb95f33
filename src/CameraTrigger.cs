using UnityEngine;

// A zone that hands the camera to a mover.
public class CameraTrigger : MonoBehaviour
{
}
