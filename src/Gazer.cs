using UnityEngine;

/// <summary>
/// Sees the penguin inside FieldOfView unless something on gazerLayerMask stands between them.
/// </summary>
public class Gazer : MonoBehaviour
{
    public float FieldOfView;
    public Transform eyeTransform;
    // Only the gazer that saw the penguin last clears IsSeen, so one looking away leaves it seen.
    private static Gazer spotter;

    protected Transform Eye => eyeTransform != null ? eyeTransform : transform;

    protected virtual void Awake()
    {
    }

    protected virtual void FixedUpdate()
    {
        CharacterController penguin = PenguinManager.Instance.Penguin;
        float facing = (Eye.eulerAngles.z + 90) * Mathf.Deg2Rad;
        Vector3 toPenguin = penguin.transform.position - transform.position;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, toPenguin, toPenguin.magnitude, PenguinManager.Instance.gazerLayerMask);
        if (Mathf.Cos(facing) * toPenguin.x + Mathf.Sin(facing) * toPenguin.y >= toPenguin.magnitude * Mathf.Cos(FieldOfView / 2 * Mathf.Deg2Rad)
            && (hit.collider == null || hit.collider.gameObject == penguin.gameObject))
        {
            spotter = this;
            penguin.IsSeen = true;
        }
        else if (spotter == this)
        {
            penguin.IsSeen = false;
        }
    }

    // Mirrors the view left to right: a facing of a becomes 180 - a.
    protected void flip()
    {
        Eye.eulerAngles = new Vector3(0, 0, -Eye.eulerAngles.z);
    }
}
