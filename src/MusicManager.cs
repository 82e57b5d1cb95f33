using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioSource music;
    protected bool IsMusicWierd;
    // Start is called before the first frame update
    void Start()
    {
        music = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        // Requires a PenguinManager to have run Awake first, since Instance is read every frame.
        if (PenguinManager.Instance.Penguin.IsSeen)
        {
            // Pitch changes only when the seen state flips, not on every frame.
            if (IsMusicWierd == false)
            {
                IsMusicWierd = true;
                music.pitch = 0.6f;
            }



        }
        else
        {
            if (IsMusicWierd == true)
            {
                IsMusicWierd = false;
                music.pitch = 1f;
            }
        }
    }
}
