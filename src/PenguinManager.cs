/*
 * Keeps one scene-wide instance that holds the player character, the layer mask for view raycasts,
 * a pause flag and a default audio source for one-shot sounds.
 */
using UnityEngine;

public class PenguinManager : MonoBehaviour {
    
    public static PenguinManager Instance;
    public CharacterController Penguin;
    public LayerMask gazerLayerMask;
    public bool paused;

    public AudioSource defaultAudioSource;

    private void Awake() {
        if (Instance == null) {
            Instance = this;
            
        }
        else {
            // A duplicate removes only this component, not its GameObject.
            Destroy(this);
        }
        if (defaultAudioSource == null)
        {
            defaultAudioSource = GetComponent<AudioSource>();
        }
        
    }

    public static void PlaySound(AudioClip clip)
    {
        // Needs Instance to be set in Awake first.
        Instance.defaultAudioSource.PlayOneShot(clip);
    }

    void Update() {
        
    }
}
