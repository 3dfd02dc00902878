/*
 * Keeps one music player alive across scenes: the first instance survives scene loads, and later
 * copies destroy themselves. Each frame it applies the muted flag. When the active scene's name
 * changes, it plays the clip at the index in music that matches the scene's index in scenesNames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


[RequireComponent(typeof(AudioSource))]
internal class SoundManager : MonoBehaviour
{
    private  static SoundManager instance;
    
    public string[] scenesNames;
    public AudioClip[] music;

    AudioSource _audioSource;

    public string[] namesMuted;
    public bool muted = false;
    string activeScene;

    public static SoundManager Instance { get { return instance;} }
    public AudioSource AudioSource { get { return _audioSource; } set { _audioSource = value; } }
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            AudioSource = GetComponent<AudioSource>();

            DontDestroyOnLoad(this.gameObject);
        }

        
    }

    private void Update()
    {

        AudioSource.mute = muted;

        // A scene whose name is not in scenesNames leaves the current clip as it is.
        if (activeScene != SceneManager.GetActiveScene().name)
        {
            activeScene = SceneManager.GetActiveScene().name;

            for (int i = 0; i < scenesNames.Length; i++)
            {
                if(scenesNames[i] == activeScene)
                {
                    // A clip with the same name is left running, so scenes sharing a track don't
                    // restart it.
                    if (AudioSource.clip)
                    {
                        if (AudioSource.clip.name != music[i].name)
                        {
                            AudioSource.clip = music[i];
                            AudioSource.Play();
                        }

                        break;
                        
                    }
                    AudioSource.clip = music[i];
                    AudioSource.Play();
                    break;
                }   
               
            }
        }

    }
}
