/*
 * Plays sound effects from one shared list, indexed by position. Clips 0–2 are feather sounds,
 * throttled by featherTimer. Clip 3 is the quiet start-game sound. Clips 4–9 are laughs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayAudio : MonoBehaviour
{
    public List<AudioClip> audioClips = new List<AudioClip>();
    public AudioSource audioSource;
    public float featherTimer;
    float featherTime;
    void Start()
    {

    }

    void Update()
    {

    }

    public void FeatherAudio()
    {
        // Called every physics step of contact, so this adds up the contact time until the
        // interval passes.
        featherTime += Time.deltaTime;

        if (featherTime > featherTimer)
        {
            // The integer Random.Range excludes its upper bound, so this picks index 0, 1 or 2.
            audioSource.PlayOneShot(audioClips[Random.Range(0, 3)], 1.0f);
            featherTime = 0;
        }

    }

    public void Laugh()
    {
        audioSource.PlayOneShot(audioClips[Random.Range(4, 10)], 1.0f);
    }

    public void StartGame()
    {
        audioSource.PlayOneShot(audioClips[3], 0.15f);
    }
}
