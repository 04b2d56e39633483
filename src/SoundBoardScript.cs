/*
 * A board of four-pad columns. Pressing a pad makes it that column's selection. A 120 bpm clock
 * steps through beats 1 to 4, and when the current beat's control button is on, the selected clip
 * of that beat's column plays through one shared speaker. FixedUpdate writes currentlyActive, and
 * Update and PlaySound read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundBoardScript : MonoBehaviour {

    float bpm = 120f;
    float oldTime;
    float currentTime;
    int currentBeat;
    public StaticButtonScript[] controlButtons;
    public Transform[] buttonColumns;
    List<List<Transform>> column = new List<List<Transform>>();
    List<int> currentlyActive = new List<int>();
    public AudioClip[] audio;
    AudioSource audioSource;

     // Use this for initialization
    void Start () {
        foreach (Transform buttonColumn in buttonColumns)
        {
            column.Add(new List<Transform> { buttonColumn.FindChild("StaticButton").FindChild("buttonCollider"), buttonColumn.FindChild("StaticButton (1)").FindChild("buttonCollider"), buttonColumn.FindChild("StaticButton (2)").FindChild("buttonCollider"), buttonColumn.FindChild("StaticButton (3)").FindChild("buttonCollider") });

            // Each column starts with row 0 selected.
            currentlyActive.Add(0);
        }


        audioSource = transform.FindChild("Speaker").GetComponent<AudioSource>();
        

        oldTime = Time.time;
        currentTime = Time.deltaTime;
    }
	
	// Update is called once per frame
	void Update () {
        currentTime = Time.time;

        // At 120 bpm a beat is 0.5 s, so the four columns cycle every 2 s.
        if (currentTime >= oldTime + 60f / bpm)
        {
            currentBeat++;

            if (currentBeat > 4)
                currentBeat = 1;

            // currentBeat runs from 1 to 4, so controlButtons needs at least four entries, and
            // entry currentBeat-1 gates that beat.
            if (controlButtons[currentBeat-1].on)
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
                if (column[i][j].GetComponent<StaticButtonScript>().on)
                {
                    // Clearing every on flag in the column means a press is seen once, and the
                    // color sits on each collider's Cylinder child.
                    currentlyActive[i] = j;
                    foreach (var item in column[i])
                    {
                        item.GetComponent<StaticButtonScript>().on = false;
                        item.transform.FindChild("Cylinder").GetComponent<MeshRenderer>().material.color = Color.red;
                    }

                    column[i][j].FindChild("Cylinder").GetComponent<MeshRenderer>().material.color = Color.blue;
                }
            }
        }
    }

    void PlaySound()
    {
        // Clip index is column*4 + row; for example, beat 3 with row 1 selected plays audio[4*2+1]
        // = audio[9].
        audioSource.clip = audio[4 * (currentBeat - 1) + currentlyActive[currentBeat - 1]];
        audioSource.Play();
    }
}
