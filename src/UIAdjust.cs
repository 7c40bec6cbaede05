/*
 * Scales a GUITexture's pixel inset from a 480 by 320 layout to the current screen, picks a font
 * and colour for a GUIText, and stores the texture's screen rectangle for GetRect. All of this
 * happens once in Awake, so later screen size changes are not reflected.
 */
using System;
using UnityEngine;

[Serializable]
public class UIAdjust : MonoBehaviour
{
    public Font fontNormal;
    public Font fontSmall;
    public FontColor fontColor = FontColor.White;
    private Rect rect;
    public virtual void Awake()
    {
        // Width and height scale separately; on a 960 by 640 screen both factors are 2, so an
        // inset x of 10 becomes 20.
        float scalex = Screen.width / 480.0f;
        float scaley = Screen.height / 320.0f;
        if (guiTexture != null)
        {
            Rect pixelInset = guiTexture.pixelInset;
            pixelInset.x *= scalex;
            guiTexture.pixelInset = pixelInset;
            pixelInset = guiTexture.pixelInset;
            pixelInset.y *= scaley;
            guiTexture.pixelInset = pixelInset;
            pixelInset = guiTexture.pixelInset;
            pixelInset.width *= scalex;
            guiTexture.pixelInset = pixelInset;
            pixelInset = guiTexture.pixelInset;
            pixelInset.height *= scaley;
            guiTexture.pixelInset = pixelInset;
        }
        if (guiText != null)
        {
            // The small font is chosen only when the width is exactly 480.
            if (Screen.width == 480)
                guiText.font = fontSmall;
            else
                guiText.font = fontNormal;
            Color color = Color.white;
            if (fontColor == FontColor.White)
                color = Color.white;
            else
                if (fontColor == FontColor.Yellow)
                    color = Color.yellow;
                else
                    if (fontColor == FontColor.Red)
                        color = Color.red;
            // The colour goes on the font's material rather than on the GUIText, and any FontColor
            // other than the three listed leaves white.
            guiText.font.material.color = color;
        }

        if (guiTexture != null)
        {
            // Converts the viewport position to GUI coordinates with the origin at the top, using
            // the already scaled inset; with height 640, position y 0.5, inset y -20 and inset
            // height 40, y becomes 640 - 340 = 300.
            rect.x = transform.position.x * Screen.width + guiTexture.pixelInset.x;
            rect.y = Screen.height - (transform.position.y * Screen.height + guiTexture.pixelInset.height + guiTexture.pixelInset.y);
            rect.width = guiTexture.pixelInset.width;
            rect.height = guiTexture.pixelInset.height;
        }
    }

    /// <summary>
    /// Returns an all-zero rectangle when the object has no GUITexture.
    /// </summary>
    public virtual Rect GetRect()
    {
        return rect;
    }

    public virtual void Main()
    {
    }
}
