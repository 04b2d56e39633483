/*
 * Controller logic for the two hands named "Controller (left)" and "Controller (right)", which
 * find each other in Start. Either hand can grab a touched object with the grip, throw it with its
 * last-frame velocity, or pin it in place with A. Holding the left menu button opens a card menu
 * aimed by the right hand's ray, and releasing it swaps both hands between models and drumsticks.
 * The right hand also snap-turns and teleports the rig. drawLine decides whether the right hand's
 * line shows; the left hand sets it during the menu, and the right hand sets it while aiming.
 */
using UnityEngine;
using Valve.VR;

public class WandController : MonoBehaviour {

    SteamVR_Controller.Device controller;
    /// <summary>
    /// The object in reach: set when a collider tagged "object" enters with nothing held, and
    /// cleared when that object leaves.
    /// </summary>
    GameObject pickupObject;
    /// <summary>
    /// Held object's position one frame back, used to derive the throw velocity.
    /// </summary>
    Vector3 oldPos;
    LineRenderer line;
    RaycastHit hit;
    /// <summary>
    /// When true, releasing the grip leaves the object kinematic where it is instead of throwing
    /// it; A and trigger exit set it, and a new grip press clears it.
    /// </summary>
    bool freeze;
    GameObject otherController;

    public Transform teleportCollider;
    bool canTeleport;

    /// <summary>
    /// False while the grip holds an object, so the menu cannot open mid-grab.
    /// </summary>
    bool canOpenMenu = true;
    /// <summary>
    /// 0 selects controller models and 1 selects drumsticks; it is applied when the menu closes.
    /// </summary>
    int selectedCard;
    bool menuIsOpen;

    bool canRotate = true;
    float rotateDeg = 45;

    internal bool drawLine;

	// Use this for initialization
	void Start () {
        controller = SteamVR_Controller.Input((int)GetComponent<SteamVR_TrackedObject>().index);
        line = GetComponent<LineRenderer>();

        if(name == "Controller (left)")
        {
            // The two hands are looked up as siblings under their shared parent.
            otherController = transform.parent.FindChild("Controller (right)").gameObject;
        }
        else if (name == "Controller (right)")
        {
            otherController = transform.parent.FindChild("Controller (left)").gameObject;
        }

        Debug.Log(otherController.name + "  Linerenderer: " + line + "   xd");
	}

	// Update is called once per frame
	void Update () {
        if (pickupObject != null)
        {
            // A grip press parents the object to the hand and makes it kinematic so it follows
            // exactly; clearing freeze lets this grab be thrown.
            if (controller.GetPressDown(SteamVR_Controller.ButtonMask.Grip) && !menuIsOpen)
            {
                freeze = false;
                pickupObject.transform.parent = this.transform;
                pickupObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        
        if (pickupObject != null)
        {
            if (controller.GetPress(SteamVR_Controller.ButtonMask.Grip) && pickupObject.GetComponent<Rigidbody>() != null && !menuIsOpen)
            {
                // While the grip is held, oldPos is refreshed every frame, so on release it is one
                // frame old, and the menu stays locked.
                oldPos = pickupObject.transform.position;
                canOpenMenu = false;
            }
            else if (pickupObject != null && controller.GetPressUp(SteamVR_Controller.ButtonMask.Grip) && pickupObject.GetComponent<Rigidbody>() != null && !menuIsOpen)
            {
                // A frozen object stays kinematic in place; otherwise it is thrown, for example
                // 0.02 units moved in a 0.01 s frame gives 2 units per second.
                if (!freeze)
                {
                    pickupObject.GetComponent<Rigidbody>().isKinematic = false;
                    // The change over one frame divided by the frame's time gives the throw speed.
                    pickupObject.GetComponent<Rigidbody>().velocity = (pickupObject.transform.position - oldPos) / Time.deltaTime;
                }
                
                pickupObject.transform.parent = null;
                canOpenMenu = true;
            }
            else
            {
                // oldPos keeps tracking without the grip, so the first held frame has a fresh
                // previous position.
                oldPos = pickupObject.transform.position;
            }
        }
        
        // This branch runs every frame while the left menu button is down and no grab is active,
        // so the ray and highlight follow the right hand.
        if(name == "Controller (left)" && canOpenMenu && controller.GetPress(SteamVR_Controller.ButtonMask.ApplicationMenu))
        {
            menuIsOpen = true;
            transform.FindChild("Menu").gameObject.SetActive(true);
            otherController.GetComponent<WandController>().drawLine = true;

            //Raycast
            if (Physics.Raycast(otherController.transform.position, otherController.transform.forward, out hit))
            {
                // The ray is drawn on the right controller's LineRenderer, from its position to
                // the hit point.
                otherController.GetComponent<LineRenderer>().SetPosition(0, otherController.transform.position);
                otherController.GetComponent<LineRenderer>().SetPosition(1, hit.point);

                // Hitting a card selects it, paints it red and resets the sibling card to white;
                // other hits leave selectedCard unchanged.
                switch (hit.collider.transform.name)
                {
                    case "ControllerCard":
                        selectedCard = 0;
                        Debug.Log("ControllerCard selected!");
                        hit.collider.transform.GetComponent<SpriteRenderer>().material.color = Color.red;
                        hit.collider.transform.parent.FindChild("DrumstickCard").GetComponent<SpriteRenderer>().material.color = Color.white;
                        break;

                    case "DrumstickCard":
                        selectedCard = 1;
                        Debug.Log("DrumstickCard selected!");
                        hit.collider.transform.GetComponent<SpriteRenderer>().material.color = Color.red;
                        hit.collider.transform.parent.FindChild("ControllerCard").GetComponent<SpriteRenderer>().material.color = Color.white;
                        break;
                }
            }

        }
        else if (name == "Controller (left)" && controller.GetPressUp(SteamVR_Controller.ButtonMask.ApplicationMenu))
        {
            // Releasing the menu button closes the menu, hides the right hand's line and applies
            // the chosen card to both hands.
            menuIsOpen = false;
            transform.FindChild("Menu").gameObject.SetActive(false);
            otherController.GetComponent<WandController>().drawLine = false;

            // selectedCard starts at 0, so closing without a pick shows the controller models.
            switch (selectedCard)
            {
                case 0:
                    transform.FindChild("Model").gameObject.SetActive(true);
                    transform.FindChild("Drumstick").gameObject.SetActive(false);
                    otherController.transform.FindChild("Model").gameObject.SetActive(true);
                    otherController.transform.FindChild("Drumstick").gameObject.SetActive(false);
                    break;

                case 1:
                    transform.FindChild("Model").gameObject.SetActive(false);
                    transform.FindChild("Drumstick").gameObject.SetActive(true);
                    otherController.transform.FindChild("Model").gameObject.SetActive(false);
                    otherController.transform.FindChild("Drumstick").gameObject.SetActive(true);
                    break;
            }
        }


        //Rotate
        if (name == "Controller (right)") 
        { 
            // Uses the same 0.7 threshold latch as ControllerScript: one 45 degree turn per push,
            // rearmed when x returns inside the band.
            if(controller.GetAxis(EVRButtonId.k_EButton_Axis0).x > 0.7f || controller.GetAxis(EVRButtonId.k_EButton_Axis0).x < -0.7f)
            {
                if (canRotate)
                {
                    canRotate = false;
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
                canRotate = true;
            }
        }
            




        //Teleport
        if (transform.name == "Controller (right)")
        {
            //Display
            if (controller.GetPress(EVRButtonId.k_EButton_A) && Physics.Raycast(transform.position, transform.forward + new Vector3(0, -0.7f), out hit, 5f) && hit.transform.gameObject.name == "Floor" && pickupObject == null)
            {
                // Reached only while A is held, nothing is in reach, and a ray tilted down by 0.7
                // hits an object named Floor within 5 units; the marker follows the hit point.
                teleportCollider.GetComponent<MeshRenderer>().enabled = true;

                teleportCollider.position = hit.point;

                drawLine = true;
                line.SetPosition(0, transform.position);
                line.SetPosition(1, hit.point);

                // When DetectCollision reports an overlap, the marker turns red and teleporting is
                // refused; otherwise it turns blue.
                if (teleportCollider.GetComponent<DetectCollision>().isColliding)
                {
                    canTeleport = false;
                    teleportCollider.GetComponent<MeshRenderer>().material.color = Color.red;
                }
                else
                {
                    canTeleport = true;
                    teleportCollider.GetComponent<MeshRenderer>().material.color = Color.blue;
                }
            }
            else if (controller.GetPressUp(EVRButtonId.k_EButton_A) && line.enabled && hit.transform != null && hit.transform.gameObject.name == "Floor")
            {
                // hit is a field that still holds the last aiming ray, so release moves to the
                // last shown point if that point was allowed.
                if (canTeleport)
                {
                    // Only x and z come from the hit point; the rig's y is set to 0.
                    transform.parent.position = new Vector3(hit.point.x, 0, hit.point.z);
                }
                drawLine = false;
            }
            else
            {
                teleportCollider.GetComponent<MeshRenderer>().enabled = false;
                // Letting go while aimed off the floor hides the line too.
                if (controller.GetPressUp(EVRButtonId.k_EButton_A))
                {
                    drawLine = false;
                }
            }


            // The line's visibility is applied here from drawLine, which the left hand also sets
            // while its menu is open.
            if (drawLine)
            {
                line.enabled = true;
            }
            else
            {
                line.enabled = false;
            }
        }

        //Freeze
        if (controller.GetPressDown(EVRButtonId.k_EButton_A))
        {
            // Pressing A with an object in reach pins it: it turns kinematic and is unparented,
            // and freeze stops the later grip release from throwing it.
            if (pickupObject != null)
            {
                freeze = true;
                pickupObject.GetComponent<Rigidbody>().isKinematic = true;
                pickupObject.transform.parent = null;
            }
        }
    }

    

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "object" && pickupObject == null)
        {
            // Only the first tagged object to enter is taken; others that enter meanwhile are
            // ignored until it leaves.
            pickupObject = other.gameObject;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "object" && other.gameObject == pickupObject)
        {
            // Leaving reach drops the object, which falls unless frozen; freeze is then set, so a
            // grip release with no new press does not throw.
            if (!freeze)
            {
                other.GetComponent<Rigidbody>().isKinematic = false;
            }
            
            other.transform.parent = null;
            pickupObject = null;
            freeze = true;
        }
    }
}
