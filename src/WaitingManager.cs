using UnityEngine;
using System;

public class WaitingManager : MonoBehaviour
{
    /// <summary> GUI style override font and color attivare waiting. </summary>
    public GUIStyle styleWaitingArea;

    float currentAngle;

    public float RotationVelocity = 5.0f; // gradi per secondo velocità di rotazione
    public float PercentualSideOfScreen = 0.25f;

    string textLoading = string.Empty;

    void Start()
    {
        textLoading = AppData.GetField("Messages", "loading", null);
    }

    public virtual void OnEnable()
    {
        currentAngle = 0;
    }

    void Update()
    {
        // The angle grows in degrees per second and restarts from zero on each enable.
        currentAngle += RotationVelocity * Time.deltaTime;
    }

     void OnGUI()
     {
        GUI.depth = -5;
        var oldMatrix = GUI.matrix;
        
        // ridimenzione coordinate gui in base a dpi dello schermo                
        try
        {
            const float RefHRatioScreen = 3.0f / 4.0f; // rapporto di reference di Ipad (solo in caso di dect. dpi fallita di Ipad x sicurezza)

            var cutCorrection = RefHRatioScreen / ((float)Screen.height / (float)Screen.width);

            const float W = 2048.0f, H = 1536.0f; // dimensioni di half screen iPad (ref. multiplo di 1024 per font reso ottimale grafica evitando pixelatura)
            // The GUI is laid out on a virtual canvas 2048 wide and 2048 × height/width tall, so
            // sx and sy come out equal. For 1920x1080: sH = 1152, sx = sy = 0.9375.
            var sH = H / cutCorrection;
            var sx = Screen.width / W;
            var sy = Screen.height / sH;
            
            Vector3 scale = new Vector3(sx, sy, 1);
            GUI.matrix = Matrix4x4.Scale(scale);

            // side of square buffer
            var boxWidth = PercentualSideOfScreen * W;
            // The box is half as tall as it is wide. With 0.25 it is 512x256, at (768, 448) on the
            // 1152-high canvas.
            var boxHeight = boxWidth * 0.5f;
            GUILayout.BeginArea(new Rect((W - boxWidth) / 2.0f, (sH - boxHeight) / 2.0f, boxWidth,  boxHeight), styleWaitingArea);

            GUILayout.Label(textLoading, styleWaitingArea, GUILayout.ExpandHeight(true), GUILayout.ExpandWidth(true)); 

            GUILayout.EndArea();
        }
        catch(Exception)
        {
		}
        finally
        {
            // Restoring the matrix keeps later OnGUI drawing unscaled even if the layout threw.
            GUI.matrix = oldMatrix;
        }
     }
}
