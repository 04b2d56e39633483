/*
 * The same beat-per-column scheme, using ButtonScript pads. Each column of four pads keeps one
 * selected row, and a 120 bpm clock steps through beats 1 to 4. On a beat whose control button is
 * on, PlaySound hands that column's own speaker source the selected clip and plays it. FixedUpdate
 * updates the selections between beats.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundBoardScriptVRTK : MonoBehaviour {

    float bpm = 120f;
    float oldTime;
    float currentTime;
    int currentBeat;
    public ButtonScript[] controlButtons;
    public Transform[] buttonColumns;
    List<List<Transform>> column = new List<List<Transform>>();
    List<int> currentlyActive = new List<int>();
    public AudioClip[] audioClips;
    AudioSource[] audioSources;

    // Use this for initialization
    void Start () {
        foreach (Transform buttonColumn in buttonColumns)
        {
            column.Add(new List<Transform> { buttonColumn.FindChild("Button").FindChild("Cylinder"), buttonColumn.FindChild("Button (1)").FindChild("Cylinder"), buttonColumn.FindChild("Button (2)").FindChild("Cylinder"), buttonColumn.FindChild("Button (3)").FindChild("Cylinder") });

            currentlyActive.Add(0);
        }

        for (int i = 0; i < currentlyActive.Count; i++)
        {
            // Paints the starting selections blue, so row 0 shows as chosen in each column before
            // any press.
            column[i][currentlyActive[i]].GetComponent<MeshRenderer>().material.color = Color.blue;
        }


        // Beat b uses AudioSource b-1, so Speaker needs at least four sources, and each column's
        // clip plays on its own source.
        audioSources = transform.FindChild("Speaker").GetComponents<AudioSource>();


        oldTime = Time.time;
        currentTime = Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime = Time.time;

        // One beat is 60/bpm = 0.5 s; adding the interval to oldTime keeps the grid steady.
        if (currentTime >= oldTime + 60f / bpm)
        {
            currentBeat++;

            if (currentBeat > 4)
                currentBeat = 1;

            if (controlButtons[currentBeat - 1].on)
            {
                PlaySound();
            }


            oldTime += 60f / bpm;
        }
    }

    void FixedUpdate()
    {
        for (int i = 0; i < column.Count; i++)
        {
            for (int j = 0; j < column[i].Count; j++)
            {
                // A pressed pad becomes the column's row; all of the column's flags are then
                // cleared and painted red, and only the chosen pad turns blue.
                if (column[i][j].GetComponent<ButtonScript>().on)
                {
                    currentlyActive[i] = j;
                    foreach (var item in column[i])
                    {
                        item.GetComponent<ButtonScript>().on = false;
                        item.GetComponent<MeshRenderer>().material.color = Color.red;
                    }

                    column[i][j].GetComponent<MeshRenderer>().material.color = Color.blue;
                }
            }
        }
    }

    void PlaySound()
    {
        // Example: beat 2 with row 3 selected sets source 1 to audioClips[4*1+3] = audioClips[7].
        audioSources[currentBeat-1].clip = audioClips[4 * (currentBeat - 1) + currentlyActive[currentBeat - 1]];
        audioSources[currentBeat-1].Play();
    }
}
