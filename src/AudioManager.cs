/*
 * Holds the game's audio sources and publishes itself through a static field that other scripts
 * use to play sounds.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Audio;
    public AudioSource RocketTrust;
    public AudioSource Explosion1;
    public AudioSource Explosion2;
    public AudioSource Explosion3;
    public AudioSource Explosion4;
    public AudioSource BackGroundM;

    void Start()
    {
        // Set in Start, so any script that reads Audio before this runs finds it null.
        Audio = this;
    }
}
