/*
 * At start, resizes the screen so its pixel count nears MpixelTarget megapixels, keeping the
 * aspect ratio, in windowed mode.
 */
using UnityEngine;
using Pridarix;

public class RenderExt : MonoBehaviour
{
    public float MpixelTarget = 1.0f;

    void Start()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        float displayMPixel = Screen.width * Screen.height * 1e-6f;
        // Both sides are scaled, hence the square root. For example, 1920x1080 is 2.0736 Mpixel,
        // so a target of 1.0 gives a scale of 1/1.44 and a result of 1333x750.
        float currentScale = Mathf.Sqrt(MpixelTarget / displayMPixel);

        int scaledWidth = Mathf.RoundToInt(Screen.width * currentScale);
        int scaledHeight = Mathf.RoundToInt(Screen.height * currentScale);

        Debug.Log (Utility.FormatString("DISPLAY: new resolution= {0}x{1}", scaledWidth, scaledHeight));

        Screen.SetResolution(scaledWidth, scaledHeight, false);
    }

    void Update()
    {
    }
}
