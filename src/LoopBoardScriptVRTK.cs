/*
 * Runs a four-beat clock at 120 bpm and, on each first beat, plays every sample whose pad is
 * switched on. Start gathers four pad cylinders per column and gives each AudioSource on Speaker
 * its own clip; PlaySound maps the pad in column i, row j to source i*4+j.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopBoardScriptVRTK : MonoBehaviour {
    float bpm = 120f;
    float oldTime;
    float currentTime;
    int currentBeat;
    public Transform[] buttonColumns;
    List<List<Transform>> column = new List<List<Transform>>();
    AudioSource[] audioSources = new AudioSource[16];
    public AudioClip[] audioClips;

    // Use this for initialization
    void Start() {
        foreach (Transform buttonColumn in buttonColumns)
        {
            column.Add(new List<Transform> { buttonColumn.FindChild("Button").FindChild("Cylinder"), buttonColumn.FindChild("Button (1)").FindChild("Cylinder"), buttonColumn.FindChild("Button (2)").FindChild("Cylinder"), buttonColumn.FindChild("Button (3)").FindChild("Cylinder") });
        }

        audioSources = transform.FindChild("Speaker").GetComponents<AudioSource>();

        oldTime = Time.time;
        currentTime = Time.deltaTime;

        for (int i = 0; i < audioSources.Length; i++)
        {
            // Needs at least as many clips as Speaker has AudioSources, since clip i goes to
            // source i.
            audioSources[i].clip = audioClips[i];
        }
    }

    void Update()
    {
        currentTime = Time.time;

        // One beat is 60/bpm seconds, which is 0.5 s at 120 bpm.
        if (currentTime >= oldTime + 60f / bpm)
        {
            currentBeat++;

            if (currentBeat > 4)
                currentBeat = 1;

            if (currentBeat == 1)
            {
                PlaySound();
            }

            // Advancing oldTime by one interval, rather than setting it to Time.time, keeps the
            // beats from drifting with frame timing.
            oldTime += 60f / bpm;
        }
    }

    void PlaySound()
    {
        for (int i = 0; i < column.Count; i++)
        {
            for (int j = 0; j < column[i].Count; j++)
            {
                if (column[i][j].GetComponent<ButtonScript>().on)
                {
                    // Example: the pad in column 1, row 2 plays source 1*4+2 = 6.
                    audioSources[i * 4 + j].Play();
                }
            }
        }
    }
}
