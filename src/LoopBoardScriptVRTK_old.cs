/*
 * A sequencer board in which each column holds four pads, with one selected at a time, and a
 * control button per column decides whether that column plays. FixedUpdate turns a pressed pad
 * into its column's selection and recolors the column. Update runs a four-beat clock at 120 bpm.
 * On beat one, PlaySound loads clip i*4 plus the selected row into source i for every enabled
 * control and plays it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopBoardScriptVRTK_old : MonoBehaviour {
    float bpm = 120f;
    float oldTime;
    float currentTime;
    int currentBeat;
    public ButtonScript[] controlButtons;
    public Transform[] buttonColumns;
    List<List<Transform>> column = new List<List<Transform>>();
    List<int> currentlyActive = new List<int>();
    AudioSource[] audioSources = new AudioSource[4];
    public AudioClip[] audioClips;

	// Use this for initialization
	void Start () {
        foreach (Transform buttonColumn in buttonColumns)
        {
            column.Add(new List<Transform> { buttonColumn.FindChild("Button").FindChild("Cylinder"), buttonColumn.FindChild("Button (1)").FindChild("Cylinder"), buttonColumn.FindChild("Button (2)").FindChild("Cylinder"), buttonColumn.FindChild("Button (3)").FindChild("Cylinder") });

            // Every column starts with its first pad selected.
            currentlyActive.Add(0);
        }

        for (int i = 0; i < currentlyActive.Count; i++)
        {
            column[i][currentlyActive[i]].GetComponent<MeshRenderer>().material.color = Color.blue;
        }

        
        audioSources = transform.FindChild("Speaker").GetComponents<AudioSource>();
        

        oldTime = Time.time;
        currentTime = Time.deltaTime;
    }

    void Update()
    {
        currentTime = Time.time;

        // A beat lasts 60/bpm seconds, which is 0.5 s at 120 bpm, so beat one recurs every 2 s.
        if (currentTime >= oldTime + 60f / bpm)
        {
            currentBeat++;

            if (currentBeat > 4)
                currentBeat = 1;

            Debug.Log(currentBeat);

            if(currentBeat == 1)
            {
                PlaySound();
            }

            // Advancing by one interval keeps beats tied to oldTime instead of frame timing.
            oldTime += 60f / bpm;
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < column.Count; i++)
        {
            for (int j = 0; j < column[i].Count; j++)
            {
                // A pad's on flag is consumed here: the whole column is switched off and painted
                // red, then only the chosen pad turns blue, so the selection lives in
                // currentlyActive rather than in the buttons.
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
        // Control i plays through source i, so Speaker needs as many AudioSources as there are
        // control buttons.
        for (int i = 0; i < controlButtons.Length; i++)
        {
            if (controlButtons[i].on)
            {
                Debug.Log("Play sound " + (i + 1));
                // Example: control 2 (i = 1) with row 3 selected (currentlyActive 2) loads clip
                // 1*4+2 = 6.
                audioSources[i].clip = audioClips[i * 4 + currentlyActive[i]];
                audioSources[i].Play();
            }
        }
    }
}
