/*
 * Saves a numbered sequence of screenshots at a fixed rate into a subfolder for a set duration,
 * creating the folder first if needed.
 */
using UnityEngine;
using System.Collections;

public class GFXScreenCap : MonoBehaviour
{
    public float fps = 30;
    private string basePath = "C:/Users/Tester/Desktop/GFX/Screenshots/";
    public bool convertFromAnimationToRegularTime;
    public float timeToCapture;
    public string subfolderName;
    private float timeToWait;
    private float counter;
    private int screenshotIndex = 0;
    
    public void StartCapturing()
    {
        // The flag is cleared so that a later call does not convert the duration a second time.
        if (convertFromAnimationToRegularTime)
        {
            timeToCapture = GFXUtil.ConvertAnimationToRegularTime(timeToCapture);
            convertFromAnimationToRegularTime = false;
        }
        
        timeToWait = 1 / fps;
        StartCoroutine(CaptureImages());
    }
    
    IEnumerator CaptureImages()
    {
        screenshotIndex = 0;
        counter = timeToCapture;
        if (!System.IO.Directory.Exists(basePath + subfolderName))
        {
            System.IO.Directory.CreateDirectory(basePath + subfolderName);
        }

        // With fps 30 and timeToCapture 1, each step subtracts about 0.033, giving roughly 30
        // files numbered from 1.
        while (counter > 0)
        { 
            counter -= timeToWait;
            screenshotIndex++;
            Application.CaptureScreenshot(basePath + subfolderName + "/" + screenshotIndex.ToString() + ".png");
            yield return new WaitForSeconds(timeToWait);
        }

        print("****Finished Cap****");
    }
}
