/*
 * Captures one rendered frame into a texture and can write it out as a PNG with its one-pixel
 * border made transparent. The static Start attaches the component to the camera or re-enables it.
 * The next OnRenderImage copies the frame, counts it and disables the component, so each Start
 * yields one capture. After that IsCaptured is true, and GetTexture or Save can be used.
 */
using UnityEngine;

namespace Evlelia {
	public class CaptureObject : MonoBehaviour {
		private Texture2D f_screenTexture;
		private int f_captureCount;

		/// <summary>
		/// A reused component has its count cleared and is re-enabled, so IsCaptured stays false
		/// until the new frame is read.
		/// </summary>
		public static CaptureObject Start(Camera camera) {
			CaptureObject captureObject = camera.gameObject.GetComponent<CaptureObject
		>();

			if(captureObject == null) {
				captureObject = camera.gameObject.AddComponent<CaptureObject>();
			} else {
				captureObject.f_captureCount = 0;
				captureObject.enabled = true;
			}
			Debug.Log("========== START ===========");

			return captureObject;
		}

		// Use this for initialization
		void Start () {
			Debug.Log("-------------------------");

			// The texture is sized to the menu camera, not to the camera passed to the static
			// Start.
			f_screenTexture = new Texture2D(
				Mathf.RoundToInt(Work.menuCamera.pixelWidth),
				Mathf.RoundToInt(Work.menuCamera.pixelHeight)
			);
			f_captureCount = 0;
		}

		void OnDestroy() {
			if(f_screenTexture) {
				Destroy(f_screenTexture);
			}
		}

		private void OnRenderImage(RenderTexture source, RenderTexture destination) {
			Debug.Log("@@@@@@@@@@@@");
			Graphics.Blit(source, destination);
			if (f_screenTexture != null) {
				f_screenTexture.ReadPixels(new Rect(0, 0, f_screenTexture.width, f_screenTexture.height), 0, 0);
				f_screenTexture.Apply();
			}
			f_captureCount++;
			// Disabling the component stops further OnRenderImage calls until the static Start
			// runs again.
			enabled = false;
		}

		public Texture2D GetTexture() {
			return f_screenTexture;
		}

		public bool IsCaptured() {
			return (f_captureCount > 0);
		}

		public void Save(string captureName) {
			Debug.Log("**********");
			if(f_screenTexture) {
				Texture2D outputTexture = null;
				int width = f_screenTexture.width;
				int height = f_screenTexture.height;
				Color[] colors = f_screenTexture.GetPixels(0, 0, width, height);
				for(int y=0; y<height; y++) {
					for(int x=0; x<width; x++) {
						// This clears alpha on the outermost ring of pixels. In a 4×4 capture the
						// 12 edge pixels become transparent and the 4 inner ones keep their alpha.
						if (y < 1 || y >= height-1 || x < 1 || x >= width-1) {
							colors[y*width +x].a = 0;
						}
					}
				}
				outputTexture = new Texture2D(width, height);
				outputTexture.SetPixels(colors);
				outputTexture.Apply();

				string dir = FileManager.GetUserDir();
				byte[] buf = outputTexture.EncodeToPNG();

				if (buf != null) {
					FileManager.SaveFile(dir, captureName+".png", buf);
				}
				Destroy(outputTexture);
			}
		}
	}
}
