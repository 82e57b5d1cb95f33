using UnityEngine;

/// <summary>
/// The penguin's state: seen by a gazer, standing on ground, and free to steer in the air.
/// </summary>
public class CharacterController : MonoBehaviour
{
    public bool IsSeen;
    public bool m_Grounded;
    public bool m_AirControl = true;
    [SerializeField]
    private LayerMask m_WhatIsGround;
    // How far below the penguin ground still counts as underfoot.
    private const float k_GroundCheckDistance = 0.6f;

    void FixedUpdate()
    {
        m_Grounded = Physics2D.Raycast(transform.position, new Vector2(0, -1), k_GroundCheckDistance, m_WhatIsGround).collider != null;
    }
}
