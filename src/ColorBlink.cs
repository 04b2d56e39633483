/*
 * Flashes a mesh's material color and lets it fade back: Blink sets a color sampled from a
 * gradient, and each frame Update eases the color toward the value read in Awake.
 */
using UnityEngine;

public class ColorBlink : MonoBehaviour {
    public Gradient blinkColor;
    public string materialColorId = "_EmissionColor";
    public float colorTreshold = 1;
    public float fadeSpeed = 1;

    Material mat;
    Color defaultColor;

    void Awake()
    {
        mat = GetComponent<MeshRenderer>().material;
        // An empty property id falls back to "_Color", so later GetColor and SetColor calls still
        // have a name.
        if (string.IsNullOrEmpty(materialColorId))
        {
            materialColorId = "_Color";
        }
        defaultColor = mat.GetColor(materialColorId);
    }

    void Update()
    {
        Color lerper = mat.GetColor(materialColorId);

        mat.SetColor(materialColorId, Color.Lerp(lerper, defaultColor, Time.deltaTime * fadeSpeed));
    }

    public void Blink(float t)
    {
        Debug.Log(t);
        // Example: with colorTreshold 2, t = 1 samples the gradient at 0.5.
        mat.SetColor(materialColorId, blinkColor.Evaluate(t / colorTreshold));
    }
}
