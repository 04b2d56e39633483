/*
 * Plays a sound whose volume scales with the speed of either of two mallet objects entering the
 * trigger. xylo holds one flag per mallet, so each mallet sounds once per entry and rearms only
 * when it leaves.
 */
using UnityEngine;

public class xyloscript : MonoBehaviour {

    AudioSource audio;
    float onePercent;
    /// <summary>
    /// Reference speed for full volume, in units per second.
    /// </summary>
    float maxForce = 1.289984f;
    internal float volume = 1;

    bool[] xylo = new bool[2];

	// Use this for initialization
	void Start () {
        audio = GetComponent<AudioSource>();
        // onePercent is 1% of maxForce, so speed / onePercent / 100 equals speed / maxForce.
        onePercent = maxForce / 100;
    }

    void OnTriggerEnter(Collider other)
    {
        
        if (other.name == "xylophonting1" && !xylo[0])
        {
            xylo[0] = true;
            Debug.Log(other.GetComponent<Rigidbody>().velocity.magnitude / onePercent / 100);
            // Example: a mallet moving at 0.645 units per second gives 0.645 / 1.289984, which is
            // about 0.5 volume.
            audio.volume = other.GetComponent<Rigidbody>().velocity.magnitude / onePercent / 100;
            audio.Play();
        }
        else if (other.name == "xylophonting1 (1)" && !xylo[1])
        {
            xylo[1] = true;
            Debug.Log(other.GetComponent<Rigidbody>().velocity.magnitude / onePercent / 100);
            audio.volume = other.GetComponent<Rigidbody>().velocity.magnitude / onePercent / 100;
            audio.Play();
        }
        
    }
    
    void OnTriggerExit(Collider other)
    {
        // Leaving clears only that mallet's flag, so the other mallet's state is kept.
        if (other.name == "xylophonting1")
        {
            xylo[0] = false;
        }
        else if (other.name == "xylophonting1 (1)")
        {
            xylo[1] = false;
        }
    }
}
