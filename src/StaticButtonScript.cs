/*
 * A physical toggle button. When a collider tagged "object" or "hand" touches it, on flips and the
 * Cylinder child sinks toward local y -0.9. After contact ends, the Cylinder rises back at 4 units
 * per second. With controlSelf set it paints itself blue when on and red when off;
 * SoundBoardScript reads on and resets it.
 */
using UnityEngine;

public class StaticButtonScript : MonoBehaviour {

    bool isPressed;
    public bool on;
    Vector3 startPos;
    Vector3 bottomPos;
    float startY;
    float bottomY = -0.9f;
    float speed = 4f;
    Transform child;
    public bool controlSelf = false;

	// Use this for initialization
	void Start () {
        child = transform.FindChild("Cylinder");

        // Positions are local to the button, so the rest point is the origin and the bottom is 0.9
        // below it.
        startPos = new Vector3(0, 0);
        startY = startPos.y;
        bottomPos = startPos + new Vector3(0, bottomY);

        Physics.IgnoreCollision(transform.parent.GetComponent<BoxCollider>(), GetComponent<BoxCollider>());
	}
	
	// Update is called once per frame
	void Update () {
        
        if (isPressed)
        {
            child.localPosition = Vector3.MoveTowards(child.localPosition, bottomPos, Time.deltaTime * speed);
        }
        else
        {
            child.localPosition = Vector3.MoveTowards(child.localPosition, startPos, Time.deltaTime * speed);
        }
        

        if (controlSelf)
        {
            if (on)
            {
                child.GetComponent<MeshRenderer>().material.color = Color.blue;
            }
            else
            {
                child.GetComponent<MeshRenderer>().material.color = Color.red;
            }
        }
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "object" || other.gameObject.tag == "hand")
        {
            // isPressed blocks another toggle until contact ends, so one press flips on only once.
            if (!isPressed)
            {
                isPressed = true;
                on = !on;
            }
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag == "object" || other.gameObject.tag == "hand")
        {
            // Any tagged contact leaving releases the press, even if another tagged collider still
            // touches.
            isPressed = false;
        }
    }
}
