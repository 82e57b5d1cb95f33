/*
 * Each frame, shows or hides this object's sprite depending on whether the penguin is currently
 * seen, and VanishIfSeen picks which of the two states shows it. Particles play on each switch
 * when PlayParticles is set. Hiding while seen also halts the referenced character in mid-air by
 * turning off air control and zeroing the rigidbody's velocity.
 */
using UnityEngine;

public class SeenFlip : MonoBehaviour
{
    public bool VanishIfSeen;
    public bool PlayParticles;
    public SpriteRenderer renderer;
    public ParticleSystem particles;
    public CharacterController characterController;
    public Rigidbody2D pixelRigidBody;

    void Awake()
    {
        // Overwrites any inspector value with this object's own SpriteRenderer.
        renderer = GetComponent<SpriteRenderer>();
    }



    // Update is called once per frame
    void Update()
    {
        if (PenguinManager.Instance.Penguin.IsSeen)
        {
            if (VanishIfSeen)
            {
                // Checking enabled first makes each branch act only on a change of state, so
                // particles play once per switch rather than every frame.
                if (renderer.enabled)
                {
                    renderer.enabled = false;
                    if(PlayParticles)
                    {
                        particles.Play();
                    }
                    // Vanishing mid-jump freezes the character in place; vanishing while grounded
                    // leaves movement untouched.
                    if (!characterController.m_Grounded)
                    {
                        characterController.m_AirControl = false;
                        pixelRigidBody.velocity = Vector2.zero;
                    }
                }
            } else
            {
                if (!renderer.enabled)
                {
                    renderer.enabled = true;
                    if (PlayParticles)
                    {
                        particles.Play();
                    }
                }
            }

        }
        else
        {
            if (!VanishIfSeen)
            {
                // Air control is restored on every unseen frame, not only when the sprite
                // switches.
                characterController.m_AirControl = true;
                if (renderer.enabled)
                {

                    renderer.enabled = false;
                    if (PlayParticles)
                    {
                        particles.Play();
                    }
                }
            } else
            {
                if (!renderer.enabled)
                {
                    renderer.enabled = true;
                    if (PlayParticles)
                    {
                        particles.Play();
                    }
                }
            }



        }
   
    }
}
