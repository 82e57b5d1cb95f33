using UnityEngine;

public class PenguinAnimationController : MonoBehaviour
{
    public AudioClip FlappingSound;
    public AudioSource audioSource;
    public Renderer rendee;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        rendee = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Stays silent while the renderer is disabled, so a hidden penguin makes no flapping sound.
    /// </summary>
    public void PlayFlappingSound()
    {
        if (rendee.enabled)
        {
            audioSource.PlayOneShot(FlappingSound);
        }
    }
}
