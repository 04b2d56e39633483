/*
 * When a collider named Drumstick or Model enters the trigger, the drum's Cylinder child plays its
 * sound at the current volume value.
 */
using UnityEngine;

public class DrumScript : MonoBehaviour {

    AudioSource audio;
    internal float volume = 1;

	// Use this for initialization
	void Start () {
        audio = transform.FindChild("Cylinder").GetComponent<AudioSource>();
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Drumstick" || other.name == "Model")
        {
            audio.volume = volume;
            audio.Play();
        }
    }
}
