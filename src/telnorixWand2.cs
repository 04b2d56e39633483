/*
 * A simpler grab: when the grip is pressed, a touched object tagged "PickupObject" is parented to
 * the controller and follows it, and it is unparented when the grip is released. The device is
 * looked up from the tracked object's index on every access rather than cached.
 */
using UnityEngine;

public class telnorixWand2 : MonoBehaviour {

    private SteamVR_TrackedObject trackedObj;
    private GameObject pickup;
    private Valve.VR.EVRButtonId gripButton = Valve.VR.EVRButtonId.k_EButton_Grip;
    private Valve.VR.EVRButtonId triggerButton = Valve.VR.EVRButtonId.k_EButton_Axis1;


    private SteamVR_Controller.Device controller
    {
        get { return SteamVR_Controller.Input((int)trackedObj.index); }
    }

    
	// Use this for initialization
	void Start () {
        trackedObj = GetComponent<SteamVR_TrackedObject>();
	}
	
	// Update is called once per frame
	void Update () {
        // Skips the frame while no device is available for the tracked index.
        if (controller == null)
        {
            Debug.Log("Controller not initialized");
            return;
        }

        if (controller.GetPressDown(gripButton) && pickup != null)
        {
            // The object keeps its world position when parented, so it moves with the hand from
            // where it was.
            pickup.transform.SetParent(this.transform);
        }

        if (controller.GetPressUp(gripButton) && pickup != null)
        {
            pickup.transform.SetParent(null);
        }

    }

    void OnTriggerEnter(Collider collider)
    {
        // Only the first tagged object touched is taken; others entering are ignored until it
        // leaves.
        if(collider.tag == "PickupObject" && pickup == null)
        {
            pickup = collider.gameObject;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject == pickup)
        {
            pickup = null;
        }
    }
}
