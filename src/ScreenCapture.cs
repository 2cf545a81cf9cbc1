/*
 * Saves a PNG of what the camera or screen shows into the application's data folder, under a name
 * built from the current file time and the active scene name. Update listens for F2 or the mapped
 * input and starts the camera path. That path waits for the end of the frame, renders the camera
 * cached in Start into a temporary render texture, reads it back and writes the file. Start must
 * run before that, because the camera path uses the cached camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.SceneManagement;
public class ScreenCapture : MonoBehaviour
{
    private Camera cam;
    public void StartScreenShoot()
    {
        Debug.Log("Test");
        // The file time puts the capture time into each name.
        StartCoroutine(ScreenShoot(Application.dataPath + "/" + System.DateTime.Now.ToFileTime() + "_" + SceneManager.GetActiveScene().name + "_SmallMap.png"));
    }
    public void Start()
    {
        cam = GetComponent<Camera>();
    }
    public void StartScreenShoot2()
    {
        Debug.Log("Test2");
        StartCoroutine(CaptureScreen(cam, new Rect(0, 0, Screen.width, Screen.height), Application.dataPath + "/" + System.DateTime.Now.ToFileTime() + "_" + SceneManager.GetActiveScene().name + "_SmallMap.png"));
    }
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.F2)  || cInput.GetKeyDown("LT" + 0))
        {
            StartScreenShoot2();
        }
    }

    public IEnumerator CaptureScreen(Camera camera, Rect area, string filePath)
    {
        // Waiting until the frame ends lets rendering finish before any pixels are read.
        yield return new WaitForEndOfFrame();
        RenderTexture rt = new RenderTexture((int)area.width, (int)area.height, 100);
        camera.targetTexture = rt;
        camera.Render();
        // ReadPixels copies from the active render texture, so rt must be active here and be
        // cleared again afterwards.
        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D((int)area.width, (int)area.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(area, 0, 0);
        screenShot.Apply();
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        yield return 0;
        byte[] bytes = screenShot.EncodeToPNG();
        File.WriteAllBytes(filePath, bytes);
        Destroy(screenShot);
        yield break;
    }

    private IEnumerator ScreenShoot(string filePath)
    {
        // This path reads the screen directly and does not re-render a camera.
        yield return new WaitForEndOfFrame();
        var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        yield return 0;
        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(filePath, bytes);
        DestroyObject(texture);
    }
}
