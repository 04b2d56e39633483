/*
 * Snap-turns the parent rig 45 degrees when the touchpad's x axis passes 0.7 either way; canTurn
 * latches so one push gives one turn, and it rearms only when x returns inside the band.
 */
using UnityEngine;
using Valve.VR;

public class ControllerScript : MonoBehaviour {

    SteamVR_Controller.Device controller;
    bool canTurn;
    float rotateDeg = 45;

    // Use this for initialization
    void Start () {
        controller = SteamVR_Controller.Input((int)GetComponent<SteamVR_TrackedObject>().index);
	}
	
	// Update is called once per frame
	void Update () {
        if(controller.GetAxis(EVRButtonId.k_EButton_Axis0).x > 0.7f || controller.GetAxis(EVRButtonId.k_EButton_Axis0).x < -0.7f)
        {
            if (canTurn)
            {
                canTurn = false;
                // The sign of x picks the direction: positive x rotates +rotateDeg about the
                // vertical axis, negative x rotates -rotateDeg.
                if(controller.GetAxis(EVRButtonId.k_EButton_Axis0).x > 0)
                {
                    transform.parent.Rotate(new Vector3(0, rotateDeg, 0));
                }
                else
                {
                    transform.parent.Rotate(new Vector3(0, -rotateDeg, 0));
                }
            }
        }
        else
        {
            canTurn = true;
        }
	}
}
