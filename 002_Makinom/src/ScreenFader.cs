/*
 * Covers the screen with a colored overlay and animates its color, drawn either through a UI
 * RawImage made by CreateObject or, without one, a 1x1 texture drawn by ShowGUI. FadeScreen and
 * FlashScreen set a start color and duration from FadeColorSettings, and Tick must run each frame
 * to advance the fade and push the color out. A flash fades for half the time, then reverts for
 * the other half. SetColor and Stop jump straight to a color and cancel any running fade.
 */
using UnityEngine;
using UnityEngine.UI;
using Makinom.Behaviours;

namespace Makinom
{
  // Fades the whole screen from a color to another ...
  public class ScreenFader
  {
    protected FadeColorSettings settings;

    /// <summary>
    /// Elapsed time of the current phase; time2 is that phase's length.
    /// </summary>
    protected float time = 0f;
    protected float time2 = 0f;

    protected bool fadingScreen = false;
    protected bool fadeChildren;
    protected bool flash = false;
    /// <summary>
    /// Set for the second half of a flash, when Tick uses RevertFade.
    /// </summary>
    protected bool reverting = false;

    protected Color start;
    /// <summary>
    /// Current overlay color, starting transparent; fromCurrent fades from it.
    /// </summary>
    protected Color color = new Color(0f, 0f, 0f, 0f);

    protected Texture2D texture;
    protected Rect bounds;

    protected RawImage image;

    public ScreenFader()
    {
      // The bounds reach 100 units past each edge, e.g. a 1920x1080 default gives (-100, -100,
      // 2120, 1280).
      bounds = new Rect(-100f, -100f, Maki.MenuSettings.defaultScreen.x+200f, Maki.MenuSettings.defaultScreen.y+200f);

      Clear();
    }

    public void Clear()
    {
      // Stops any fade but keeps the current color; the texture is created only once.
      fadingScreen = false;
      flash = false;
      reverting = false;

      if (texture == null)
        texture = new Texture2D(1, 1);
    }

    public void FadeScreen(FadeColorSettings fcs)
    {
      Clear();
      
      settings = fcs;

      time = 0f;
      time2 = settings.time;

      if (settings.fromCurrent)
      {
        start = color;
      }
      else
      {
        start = new Color(0f, 0f, 0f, 0f);
        settings.GetStart(ref start);
      }

      // The texture shows the current color until the first Tick.
      texture.SetPixel(0, 0, color);
      texture.Apply();

      fadingScreen = true;
    }

    public void FlashScreen(FadeColorSettings fcs)
    {
      Clear();
      
      settings = fcs;
      
      time = 0f;
      // Each half of the flash gets half the configured time.
      time2 = settings.time/2f;
      
      if (settings.fromCurrent)
      {
        start = color;
      }
      else
      {
        start = new Color(0f, 0f, 0f, 0f);
        settings.GetStart(ref start);
      }
      
      texture.SetPixel(0, 0, color);
      texture.Apply();
      
      fadingScreen = true;
      flash = true;
    }

    public void SetColor(Color newColor)
    {
      Clear();

      color = newColor;

      if (image != null)
      {
        // The image is shown only while alpha is above zero, scaled 1.5 times the real scale to
        // cover the screen; the texture is updated only when there is no image.
        if (newColor.a > 0f)
        {
          if (!image.gameObject.activeInHierarchy)
            image.gameObject.SetActive(true);

          image.rectTransform.localScale = Maki.Core.RealScale * 1.5f;
          image.color = newColor;
        }
        else
        {
          if (image.gameObject.activeInHierarchy)
            image.gameObject.SetActive(false);
        }
      }
      else
      {
        texture.SetPixel(0, 0, newColor);
        texture.Apply();
      }
    }

    public void Stop()
    {
      // Keeps the color's RGB and sets alpha to zero.
      SetColor(new Color(color.r, color.g, color.b, 0f));
    }

    public void Tick()
    {
      // Pausing freezes the fade.
      if ((fadingScreen)&&(!Maki.Game.Paused))
      {
        time += Maki.Game.DeltaTime;
        
        if (reverting)
        {
          settings.RevertFade(ref color, start, time, time2);
        }
        else
        {
          settings.Fade(ref color, start, time, time2);
        }

        if (image != null)
        {
          if (color.a > 0f)
          {
            if (!image.gameObject.activeInHierarchy)
              image.gameObject.SetActive(true);
            
            image.rectTransform.localScale = Maki.Core.RealScale * 1.5f;
            image.color = color;
          }
          else
          {
            if (image.gameObject.activeInHierarchy)
              image.gameObject.SetActive(false);
          }
        }
        else
        {
          texture.SetPixel(0, 0, color);        
          texture.Apply();
        }

        // At the end of a phase, a flash restarts the timer for its revert half; otherwise fading
        // stops and the last color stays.
        if (time >= time2)
        {
          if (flash)
          {
            reverting = true;
            time = 0f;
            flash = false;
          }
          else
          {
            fadingScreen = false;
          }
        }
      }
    }

    public void ShowGUI()
    {
      if ((texture != null)&&(color.a > 0f))
      {
        // Draws on the full-screen matrix at depth -1000, then restores the UI matrix.
        GUI.depth = -1000;
        GUI.matrix = Maki.Core.FullScreenMatrix;

        GUI.DrawTexture(bounds, texture);

        GUI.matrix = Maki.Core.UIMatrix.Matrix;
      }
    }

    public void CreateObject(GameObject parent)
    {
      GameObject obj = UIHelper.CreateImage(null, null, bounds, parent);
      
      obj.name = "Screen Fader";
      
      CanvasGroup group = obj.AddComponent<CanvasGroup>();
      
      // The overlay neither takes input nor blocks raycasts, so UI beneath it stays usable.
      group.interactable = false;
      group.blocksRaycasts = false;
      
      image = obj.GetComponent<RawImage>();
      image.color = color;
    }
  }
}
