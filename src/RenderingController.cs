/*
 * Defines three four-colour palettes and, at start, loads screen settings from PlayerPrefs into
 * the camera's pixel renderer. Setting CurrentColorPalette stores the index and pushes that
 * palette's colours into the post effect as _Color0 to _Color3. Indices that run past either end
 * wrap around.
 */
using UnityEngine;

public class ColorPalette
{
	public Color[] colors;

	public ColorPalette(params string[] colorStrings)
	{
		// Exactly four strings are read, so passing fewer makes the loop throw.
		colors = new Color[4];
		for (int i = 0; i < colors.Length; i++)
			ColorUtility.TryParseHtmlString(colorStrings[i], out colors[i]);
	}
}

public class RenderingController : MonoBehaviour
{
	public PixelRenderer pixelRenderer;
	public int oldUpscaleFactor;
	public bool oldFullScreen;

	private ColorPalette[] colorPalettes;
	private int currentColorPalette;
	public int CurrentColorPalette
	{
		get { return currentColorPalette; }
		set
		{
			currentColorPalette = value;
			SetColorPalette();
		}
	}

	void Start()
	{
		pixelRenderer = GameManager.General.camera.GetComponentInChildren<PixelRenderer>();
		colorPalettes = new ColorPalette[3];
		colorPalettes[0] = new ColorPalette("#d5bfab", "#a37b58", "#603a23", "#1e1009");
		colorPalettes[1] = new ColorPalette("#cfcfcf", "#858585", "#474747", "#141414");
		colorPalettes[2] = new ColorPalette("#e0f8d0", "#88c070", "#346856", "#081820");

		pixelRenderer.postEffect.SetFloat("_Distance", 0.5f);

		// Missing keys fall back to windowed mode, an upscale factor of 4 and palette 0.
		pixelRenderer.FullScreen = PlayerPrefs.GetInt("FullScreen", 0) == 0 ? false : true;
		pixelRenderer.UpscaleFactor = PlayerPrefs.GetInt("UpscaleFactor", 4);
		CurrentColorPalette = PlayerPrefs.GetInt("ColorPalette", 0);

		oldFullScreen = Screen.fullScreen;
	}

	private void SetColorPalette()
	{
		// The index wraps instead of clamping: with three palettes, 3 becomes 0 and -1 becomes 2,
		// so stepping past either end cycles.
		if (currentColorPalette > colorPalettes.Length - 1)
			currentColorPalette = 0;
		else if (currentColorPalette < 0)
			currentColorPalette = colorPalettes.Length - 1;

		for (int i = 0; i < 4; i++)
			pixelRenderer.postEffect.SetColor("_Color" + i, colorPalettes[currentColorPalette].colors[i]);
	}
}
