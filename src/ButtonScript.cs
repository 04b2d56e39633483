using UnityEngine;

/// <summary>
/// Button of the VRTK boards, on the button's Cylinder: each touch by a hand or a tagged object
/// flips its on state; the boards read, clear and colour it.
/// </summary>
public class ButtonScript : MonoBehaviour {

    public bool on;

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "object" || other.gameObject.tag == "hand")
        {
            on = !on;
        }
    }
}
