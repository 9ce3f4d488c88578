/*
 * Renders a camera into a cached RenderTexture, then later copies it into a Texture2D and writes
 * it to disk as PNG. Capture must run before SaveScreenshotToFile, and both textures are recreated
 * only when the requested size changes.
 */
using UnityEngine;
using System.IO;


public class Screenshot
{
	private static RenderTexture ScreenshotRenderTexture;
	private static Texture2D ScreenshotTexture;

	public static void Capture( int width, int height, Camera camera )
	{
		if( ScreenshotRenderTexture == null || ScreenshotTexture == null || ScreenshotRenderTexture.width != width || ScreenshotRenderTexture.height != height )
		{
			CreateTextures( width, height );
		}

		// The camera's previous target is restored so its normal output is unaffected.
		RenderTexture oldTargetTexture = camera.targetTexture;

		camera.targetTexture = ScreenshotRenderTexture;
		camera.Render();

		camera.targetTexture = oldTargetTexture;
	}

	public static void SaveScreenshotToFile( string file )
	{
		if( ScreenshotTexture == null )
		{
			Debug.Log( "Can't save screenshot because ScreenshotTexture has not been created." );
			return;
		}

		// ReadPixels reads from the active RenderTexture, so the capture target is swapped in and
		// the old one put back.
		RenderTexture oldActiveRenderTexture = RenderTexture.active;
		RenderTexture.active = ScreenshotRenderTexture;
		ScreenshotTexture.ReadPixels( new Rect( 0, 0, ScreenshotRenderTexture.width, ScreenshotRenderTexture.height ), 0, 0 );
		RenderTexture.active = oldActiveRenderTexture;

		byte[] screenshotFileBytes = ScreenshotTexture.EncodeToPNG();
		File.WriteAllBytes( file, screenshotFileBytes );
	}

	private static void CreateTextures( int width, int height )
	{
		// 24-bit depth buffer; the RGB24 copy has no mipmaps and no alpha, so the PNG is opaque.
		ScreenshotRenderTexture = new RenderTexture( width, height, 24 );
		ScreenshotTexture = new Texture2D( width, height, TextureFormat.RGB24, false );
	}
}
