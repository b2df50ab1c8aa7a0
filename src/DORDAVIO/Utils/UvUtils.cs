/*
 * Converts pixel rectangles measured from a texture's top-left into UV zones measured from its
 * bottom-left, clipping them to the texture; the material overloads read the size of the
 * material's main texture.
 */
using UnityEngine;
using DORDAVIO.Entity;

namespace DORDAVIO.Utils {
	public class UvUtils {
		
		private static UvUtils _instance;
		
		public UvUtils() {
			
		}
		
		public static UvUtils Instance {
			get {
				if (_instance == null) {
					_instance = new UvUtils();
				}
				return _instance;
			}
		}
		
		public UVZone getUvZone(ImageZone imgRect, Vector2 texSize){
			if (texSize.x <= 0 || texSize.y <= 0
			    || imgRect.topLeftPosition.x > texSize.x
			    || imgRect.topLeftPosition.y > texSize.y) {
				// Null means a non-positive texture size or a corner beyond the texture;
				// getUvPoints passes it on as null.
				return null;
			}
			
			//Width, height
			float finalHeight = imgRect.topLeftPosition.y + imgRect.height > texSize.y ? texSize.y - imgRect.topLeftPosition.y : imgRect.height;
			float finalWidth = imgRect.topLeftPosition.x + imgRect.width > texSize.x ? texSize.x - imgRect.topLeftPosition.x : imgRect.width;
			
			// On a 256 by 256 texture, top-left (64, 32) with size 32 by 64 gives bottom-left
			// (0.25, 0.625) and size (0.125, 0.25).
			Vector2 bottomLeftPoint = new Vector2(imgRect.topLeftPosition.x / texSize.x, 1 - (imgRect.topLeftPosition.y + finalHeight) / texSize.y);
			
			return new UVZone(bottomLeftPoint, finalWidth / texSize.x, finalHeight / texSize.y);
		}
		
		public UVZone getUvZone(ImageZone imgRect, Material material){
			Vector2 texSize = new Vector2(material.mainTexture.width, material.mainTexture.height);
			return this.getUvZone(imgRect, texSize);
		}
		
		public Vector2[] getUvPoints(ImageZone imgRec, Vector2 texSize) {
			UVZone uvZone = this.getUvZone(imgRec, texSize);
			if (uvZone != null) {
				return uvZone.getUVPoints();
			}
			return null;
		}
		
		public Vector2[] getUvPoints(ImageZone imgRec, Material material){
			UVZone uvZone = this.getUvZone(imgRec, material);
			if (uvZone != null) {
				return uvZone.getUVPoints();
			}
			return null;
		}
	}
}
