/*
 * A pixel rectangle in a texture, given by its top-left corner and size, with y counting down from
 * the top as UvUtils reads it.
 */
using UnityEngine;
using System;

namespace DORDAVIO.Entity {
	[System.Serializable]
	public class ImageZone {

		public Vector2 topLeftPosition = Vector2.zero;
		public int width;
		public int height;

		public ImageZone(Vector2 TopLeftPoint, int width, int height){
			this.topLeftPosition = TopLeftPoint;
			this.width = width;
			this.height = height;
		}

		public ImageZone(int topLeftPointX, int topLeftPointY, int width, int height){
			this.topLeftPosition = new Vector2(topLeftPointX, topLeftPointY);
			this.width = width;
			this.height = height;
		}

		public ImageZone(Vector2 firstPoint, Vector2 oppositePoint){
			// Corners that share an x or y leave every field at zero. (10, 40) and (30, 20) give
			// width 20, height 20 and top-left (10, 20); sizes are truncated to whole pixels.
			if (firstPoint.x != oppositePoint.x && firstPoint.y != oppositePoint.y) {
				//Image size
				this.width = (int) Mathf.Abs(firstPoint.x - oppositePoint.x);
				this.height = (int) Mathf.Abs(firstPoint.y - oppositePoint.y);

				//Top left position
				this.topLeftPosition = new Vector2(
					Mathf.Min(firstPoint.x, oppositePoint.x),
					Mathf.Min(firstPoint.y, oppositePoint.y)
				);
			}
		}
	}
}
