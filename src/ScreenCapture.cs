/*
 * Captures a rectangle as a Texture2D and also writes it as a PNG to the persistent data folder.
 * CaptureScreenshot2 reads from whatever target is currently active. The camera overloads render
 * one camera, or a main camera and then a watermark camera, into a temporary RenderTexture the
 * size of rect, read from it, and then restore the cameras and the active target before freeing
 * it.
 */
using UnityEngine;
using System.IO;

public class ScreenCapture
{

    //截屏 （如果Camera设置了，一定要设置camera.targetTexture = null;返回屏幕，不然Camera后面的东西都不显示）
    public static Texture2D CaptureScreenshot2(Rect rect)
    {
        // RGB24 stores no alpha and the false skips mipmaps, so the PNG is opaque.
        Texture2D outputTexture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render target at rect's position into the texture
        // starting at its corner (0, 0).
        outputTexture.ReadPixels(rect, 0, 0);
        // Apply uploads the copied pixels to the GPU so the returned texture can be drawn.
        outputTexture.Apply();

        byte[] bytes = outputTexture.EncodeToPNG();
        // Every capture writes the same file name, so each capture overwrites the last one.
        string filename = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(filename, bytes);

        Debug.Log(string.Format("截屏了一张图片: {0}", filename));
        return outputTexture;
    }

    public static Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);

        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        camera.targetTexture = rt;
        // Render draws a frame into rt right away instead of waiting for the normal camera pass.
        camera.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        // rect sets the size of both rt and the output, and its x and y choose where reading
        // starts inside rt; rect (0, 0, 640, 360) reads all of a 640x360 rt.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        screenShot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示  
        camera.targetTexture = null;
        // Both resets come before Destroy so neither the camera nor the active target still points
        // at the freed texture, and the camera draws to the screen again.
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(filename, bytes);

        Debug.Log(string.Format("截屏了一张照片: {0}", filename));
        return screenShot;

    }

    public static Texture2D CaptureCamera(Camera camera, Camera waterMark, Rect rect)
    {

        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);

        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        camera.targetTexture = rt;
        camera.Render();


        // Order matters here: the watermark camera renders into the same rt second, so its pixels
        // are written after the main camera's.
        waterMark.targetTexture = rt;
        waterMark.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        screenShot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示  
        camera.targetTexture = null;
        // Both cameras must be released, or either would keep rendering into the destroyed texture
        // instead of the screen.
        waterMark.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(filename, bytes);

        Debug.Log(string.Format("截屏了一张照片: {0}", filename));
        return screenShot;

    }

}
