/*
 * Renders the camera into a point-filtered texture of nativeResolution pixels. OnPostRender then
 * draws it centred at a whole-number scale onto a screen-sized texture, first filled with
 * borderColor and optionally overlaid with borderTexture, using postEffect when set, and blits the
 * result to the screen. InitStuff finds the largest scale that fits, clamps upscaleFactor to it,
 * rebuilds the rectangles and the screen texture, and sets the resolution; both property setters
 * call it. Start must run first, because it creates the camera reference and the textures.
 */
using UnityEngine;

public class PixelRenderer : MonoBehaviour
{
    [SerializeField]
    private Vector2 nativeResolution = Vector2.one;
    private new Camera camera;
    private Rect upscaledResolutionRect;
    private int oldUpscaleFactor;
    private int upscaleFactor;
    private int maxUpscaleFactor = 4;
    private bool fullScreen;
    public Color borderColor;
    private Texture2D borderColorTexture;
    public Texture2D borderTexture;
    private Rect borderTextureRect;
    private RenderTexture tempRenderTexture;
    private RenderTexture finalRenderTexture;
    public Material postEffect;
    private bool extraCheck;
    private bool showFrameRate;
    private float frameRate;
    private float frameRateUpdateTimer;
    
    public int UpscaleFactor
    {
        get { return upscaleFactor; }
        // The value is clamped to at least 1 here, and InitStuff may lower it further to the
        // screen limit.
        set { oldUpscaleFactor = upscaleFactor; upscaleFactor = Mathf.Max(1, value); InitStuff(); }
    }
    public bool FullScreen
    {
        get { return fullScreen; }
        set { fullScreen = value; PlayerPrefs.SetInt("FullScreen", fullScreen ? 1 : 0); InitStuff(); }
    }

    void Start()
    {
        camera = GetComponent<Camera>();
        // The orthographic view is exactly nativeResolution wide and high, centred on the camera,
        // so one world unit equals one texel. A native size of 160 by 144 would span -80..80 and
        // -72..72.
        camera.projectionMatrix = Matrix4x4.Ortho(-nativeResolution.x / 2, nativeResolution.x / 2, -nativeResolution.y / 2, nativeResolution.y / 2, camera.nearClipPlane, camera.farClipPlane);
        // Point filtering keeps texels hard-edged when this texture is drawn enlarged.
        tempRenderTexture = new RenderTexture((int)nativeResolution.x, (int)nativeResolution.y, 24);
        tempRenderTexture.filterMode = FilterMode.Point;
        finalRenderTexture = new RenderTexture(Screen.currentResolution.width, Screen.currentResolution.height, 0);
        // A one-pixel texture of borderColor, which the Blit in OnPostRender stretches over the
        // whole frame as the background.
        borderColorTexture = new Texture2D(1, 1);
        Color[] pixels = borderColorTexture.GetPixels();
        for(int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = borderColor;
        }
        borderColorTexture.SetPixels(pixels);
        borderColorTexture.Apply();
        fullScreen = Screen.fullScreen;
        InitStuff();
    }

    void Update()
    {
        // Set by windowed InitStuff; on the next frame it re-applies the exact scaled native size
        // once and then clears itself.
        if(extraCheck)
        {
            Screen.SetResolution((int)nativeResolution.x * upscaleFactor, (int)nativeResolution.y * upscaleFactor, false);
            Screen.fullScreen = false;
            extraCheck = false;
        }
        if(Input.GetKeyDown(KeyCode.F1))
        {
            showFrameRate = !showFrameRate;
        }
    }

    void OnGUI()
    {
        if(showFrameRate)
        {
            // OnGUI runs for several events a frame; only the Repaint one counts the time.
            if(Event.current.type == EventType.Repaint) { frameRateUpdateTimer += Time.deltaTime; }
            if(frameRateUpdateTimer >= 1)
            {
                frameRateUpdateTimer -= 1;
                // One frame's rate, sampled once a second and rounded to two decimals, so 59.876
                // becomes 59.88.
                frameRate = 1 / Time.deltaTime;
                frameRate = Mathf.Round(frameRate * 100f) / 100f;
            }
            GUI.Label(new Rect(8, 8, 100, 100), "" + frameRate);
        }
    }

    void OnPreRender()
    {
        camera.targetTexture = tempRenderTexture;
    }

    void OnPostRender()
    {
        camera.targetTexture = null;
        RenderTexture.active = finalRenderTexture;
        GL.PushMatrix();
        // Top-left origin with y growing downward, matching the rects InitStuff builds for
        // DrawTexture.
        GL.LoadPixelMatrix(0, finalRenderTexture.width, finalRenderTexture.height, 0);
        if(postEffect != null)
        {
            // Draw order matters: the background first, then the border image, then the game image
            // on top.
            Graphics.Blit(borderColorTexture, finalRenderTexture, postEffect);
            if(borderTexture != null)
            {
                Graphics.DrawTexture(borderTextureRect, borderTexture, postEffect);
            }
            Graphics.DrawTexture(upscaledResolutionRect, tempRenderTexture, postEffect);
        }
        else
        {
            Graphics.Blit(borderColorTexture, finalRenderTexture);
            if(borderTexture != null)
            {
                Graphics.DrawTexture(borderTextureRect, borderTexture);
            }
            Graphics.DrawTexture(upscaledResolutionRect, tempRenderTexture);
        }
        GL.PopMatrix();

        // A null destination sends the composed frame to the screen.
        Graphics.Blit(finalRenderTexture, null);
    }

    public void InitStuff()
    {
        if(Application.platform == RuntimePlatform.WebGLPlayer || Application.isEditor)
        {
            // WebGL and the editor measure the game view, while other platforms measure the
            // monitor. A height of 1080 over a native 144 gives 7.5, floored to 7.
            maxUpscaleFactor = Mathf.FloorToInt(Screen.height / this.nativeResolution.y);
        }
        else
        {
            maxUpscaleFactor = Mathf.FloorToInt(Screen.currentResolution.height / this.nativeResolution.y);
        }
        
        // This narrows the scale if the width can't hold it. If the platform test passes but the
        // width fits, the else branch still compares against the monitor width.
        if((Application.platform == RuntimePlatform.WebGLPlayer || Application.isEditor) && (this.nativeResolution.x * maxUpscaleFactor > Screen.width))
        {
            maxUpscaleFactor = Mathf.FloorToInt(Screen.width / this.nativeResolution.x);
        }
        else if((this.nativeResolution.x * maxUpscaleFactor) > Screen.currentResolution.width)
        {
            maxUpscaleFactor = Mathf.FloorToInt(Screen.currentResolution.width / this.nativeResolution.x);
        }

        // This only lowers the factor. A screen smaller than the native size yields 0.
        upscaleFactor = Mathf.Min(upscaleFactor, maxUpscaleFactor);
        // Centres the scaled image: a 1920 by 1080 target at native 160 by 144 and factor 7 gives
        // a 1120 by 1008 rect at (400, 36).
        upscaledResolutionRect = new Rect((CalculateScreenResolution().x - (this.nativeResolution.x * upscaleFactor)) / 2, (CalculateScreenResolution().y - (this.nativeResolution.y * upscaleFactor)) / 2, this.nativeResolution.x * upscaleFactor, this.nativeResolution.y * upscaleFactor);
        // The old texture is released and destroyed before it is replaced.
        if(finalRenderTexture != null) { finalRenderTexture.Release(); Destroy(finalRenderTexture); }
        finalRenderTexture = new RenderTexture((int)CalculateScreenResolution().x, (int)CalculateScreenResolution().y, 0);
        if(borderTexture != null)
        {
            borderTextureRect = new Rect((CalculateScreenResolution().x - borderTexture.width * UpscaleFactor) / 2, (CalculateScreenResolution().y - borderTexture.height * UpscaleFactor) / 2, borderTexture.width * UpscaleFactor, borderTexture.height * UpscaleFactor);
        }
        if(fullScreen)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            if(Application.platform == RuntimePlatform.WebGLPlayer)
            {
                Screen.fullScreen = false;
                // WebGL returns early, so oldUpscaleFactor and extraCheck are left unchanged.
                return;
            }
            if (upscaleFactor != oldUpscaleFactor || Screen.fullScreen != fullScreen)
            {
                // The window is two pixels larger than the scaled image in each dimension, and is
                // set only when the factor or the full-screen state has changed.
                Screen.SetResolution(((int)this.nativeResolution.x * upscaleFactor) + 2, ((int)nativeResolution.y * upscaleFactor) + 2, false);
            }
            oldUpscaleFactor = upscaleFactor;
            extraCheck = true;
        }
    }

    private Vector2 CalculateScreenResolution()
    {
        // Branch order sets the size: full screen outside the editor uses the monitor, WebGL a
        // fixed 480 by 432, the editor the game view, and a desktop window exactly the scaled
        // native size.
        if (fullScreen && !Application.isEditor)
        {
            return new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
        }
        else if(Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return new Vector2(480, 432);
        }
        else if (Application.isEditor)
        {
            return new Vector2(Screen.width, Screen.height);
        }
        return new Vector2(this.nativeResolution.x * upscaleFactor, this.nativeResolution.y * upscaleFactor);
    }
}
