using UnityEngine;

public class Music : MonoBehaviour
{
    public AudioSource audio_music;
    private AudioManager audioManager;



    /* UNITY FUNCTIONS */ 

    /* Don't destroy the game object when transitioning between scenes */
    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /* Play the music audio when the song has not been played yet, otherwise destroy
       the duplicated reference of the game object */
    public virtual void Start()
    {
        // A scene reached after the first one can hold both its own Music object and the persisted
        // one. Music starts only when a single object exists; otherwise the second one found is
        // destroyed so that one track keeps playing.
        GameObject[] music = GameObject.FindGameObjectsWithTag("Music");
        if (music.Length == 1)
            audioManager.playAudio("music");
        else
            Destroy(music[1]);
    }

    /* Make a reference to the audio manager to manage sounds */
    public virtual void Main()
    {
        audioManager = GameObject.Find("Main Camera").GetComponent<AudioManager>();
    }
}
