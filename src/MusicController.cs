/*
 * Plays a list of looping music tracks through the sibling AudioSource. P toggles mute, and O
 * advances to the next track, wrapping around.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public MusicTrackEntry[] tracks;

    private AudioSource source;
    private bool muted = false;

    private int songIndex = 0;

    private void Start()
    {
        source = gameObject.GetComponent<AudioSource>();

        // Start expects an AudioSource on this GameObject and at least one track in the list.
        source.clip = tracks[songIndex].audioClip;
        source.volume = tracks[songIndex].soundVolume;
        source.loop = true;
        source.Play();
        muted = false;
    }

    private void Update()
    {
        // Until Start has found the source, key presses are ignored.
        if(source == null)
            return;

        if (Input.GetKeyDown(KeyCode.P))
        {
            muted = !muted;
            source.mute = muted;
        }
        if (Input.GetKeyDown(KeyCode.O))
            StartNextTrack();
    }

    private void StartNextTrack()
    {
        source.Stop();
        // The index wraps around. With 3 tracks, index 2 goes back to 0. Looping set in Start
        // stays on for every later clip.
        if (songIndex < tracks.Length - 1)
            songIndex++;
        else
            songIndex = 0;

        source.clip = tracks[songIndex].audioClip;
        source.volume = tracks[songIndex].soundVolume;
        source.Play();
    }

    [System.Serializable]
    public class MusicTrackEntry
    {
        public AudioClip audioClip;
        /// <summary>
        /// This limits the inspector value to the 0 to 1 range that AudioSource.volume accepts.
        /// </summary>
        [Range(0, 1)]
        public float soundVolume = 1f;
    }
}
