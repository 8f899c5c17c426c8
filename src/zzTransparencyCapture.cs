using UnityEngine;
using System.IO;

/// <summary>
/// Recovers alpha by rendering the main camera twice, once on black and once on white, and
/// comparing the two shots.
/// </summary>
public class zzTransparencyCapture
{
    /// <summary>
    /// Gets the transparency capture.
    /// </summary>
    /// <returns>The transparency capture.</returns>
    /// <param name="pRect">P rect.</param>
    public static Texture2D capture(Rect pRect)
    {
        var camera = Camera.main;
        var resultTexture = default(Texture2D);

        // The clear flags and background colour are saved here and restored after the merge.
        var cacheClearFlags = camera.clearFlags;
        var cacheBackgroundColor = camera.backgroundColor;

        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = Color.black;
        camera.Render();

        // Each capture follows its own Render, so each holds only that background.
        var blackShot = captureView(pRect);

        camera.backgroundColor = Color.white;
        camera.Render();

        var whiteShot = captureView(pRect);

        //Merge two colors with alpha to get new texture.
        for (var i = 0; i < whiteShot.width; ++i)
        {
            for (var j = 0; j < whiteShot.height; ++j)
            {
                var colorWhenBlack = blackShot.GetPixel(i, j);
                var colorWhenWhite = whiteShot.GetPixel(i, j);

                //If the color is clear, ignore it.
                if (colorWhenBlack != Color.clear)
                    whiteShot.SetPixel(i, j, getColor(colorWhenBlack, colorWhenWhite));
            }
        }

        whiteShot.Apply();
        resultTexture = whiteShot;

        // Only the black shot is freed here. The returned texture belongs to the caller, and the
        // file overload destroys it.
        GameObject.DestroyImmediate(blackShot);
        camera.backgroundColor = cacheBackgroundColor;
        camera.clearFlags = cacheClearFlags;

        return resultTexture;
    }

    /// <summary>
    /// Screenshot captured, with transparent support
    /// </summary>
    /// <returns>The screenshot.</returns>
    public static Texture2D captureScreenshot()
    {
        // The texture is the full screen size, Screen.width by Screen.height.
        return capture(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
    }

    /// <summary>
    /// Creates an transparent screenshot, and saves it as a PNG file
    /// </summary>
    /// <param name="pFileName">P file name.</param>
    public static void captureScreenshot(string pFileName)
    {
        var texture = captureScreenshot();

        //Save it as a file.
        try
        {
            // FileMode.Create overwrites any existing file with the same name.
            using (var fs = new FileStream(pFileName, FileMode.Create))
            {
                var binaryWriter = new BinaryWriter(fs);
                binaryWriter.Write(texture.EncodeToPNG());
            }
        }
        finally
        {
            // Runs even when the write throws, so the texture is never left behind.
            GameObject.DestroyImmediate(texture);
        }
    }

    static Color getColor(Color pColorWhenBlack, Color pColorWhenWhite)
    {
        var alpha = getAlpha(pColorWhenBlack.r, pColorWhenWhite.r);

        return new Color(pColorWhenBlack.r / alpha,
            pColorWhenBlack.g / alpha,
            pColorWhenBlack.b / alpha,
            alpha);
    }

    /// <summary>
    /// Alpha equals 1 plus the black value minus the white value, using red only. For example, red
    /// 0.6 at alpha 0.5 reads 0.3 on black and 0.8 on white. That gives alpha 1 + 0.3 - 0.8 = 0.5,
    /// and getColor restores red as 0.3 / 0.5 = 0.6.
    /// </summary>
    static float getAlpha(float pColorWhenZero, float pColorWhenOne)
    {
        return 1.0f + pColorWhenZero - pColorWhenOne;
    }

    static Texture2D captureView(Rect pRect)
    {
        var texture = new Texture2D((int)pRect.width, (int)pRect.height, TextureFormat.ARGB32, false);
        texture.ReadPixels(pRect, 0, 0, false);
        return texture;
    }
}
