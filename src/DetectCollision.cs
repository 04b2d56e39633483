/*
 * Flags whether this trigger volume overlaps anything except the floor, controller models,
 * drumsticks and objects tagged "object"; WandController reads isColliding to refuse a blocked
 * teleport target.
 */
using UnityEngine;

public class DetectCollision : MonoBehaviour {

    internal bool isColliding;

    void OnTriggerStay(Collider other)
    {
        if(other.name != "Floor" && other.name != "Model" && other.name != "Drumstick" && other.name != "Controller (left)" && other.name != "Controller (right)" && other.tag != "object")
        {
            isColliding = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name != "Floor" && other.name != "Model" && other.name != "Drumstick" && other.name != "Controller (left)" && other.name != "Controller (right)" && other.tag != "object")
        {
            isColliding = false;
        }
    }
}
