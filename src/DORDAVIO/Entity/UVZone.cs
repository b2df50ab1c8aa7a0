/*
 * A rectangle in normalized texture coordinates, given by its bottom-left corner and size; its
 * corners feed mesh uv arrays in the order bottom-left, top-right, bottom-right, top-left, which
 * matches the vertex order of the quads.
 */
using UnityEngine;
using System;

namespace DORDAVIO.Entity {
	[System.Serializable]
	public class UVZone {

		public Vector2 bottomLeftPoint = Vector2.zero;

		public float width;
		public float height;

		public UVZone(Vector2 bottomLeftPoint, float width, float height){
			this.bottomLeftPoint = bottomLeftPoint;
			this.width = width;
			this.height = height;
		}

		public Vector2[] getUVPoints(){		//B T
			Vector2[] uv = new Vector2[4];	//T B

			uv[0] = this.bottomLeftPoint;
			// The size is clipped so corners stay at or below 1: x 0.9 with width 0.2 gives width
			// 0.1. Nothing clips values below 0.
			float tmpWidth = (this.bottomLeftPoint.x + width) > 1 ? 1 - this.bottomLeftPoint.x : width;
			float tmpHeight = (this.bottomLeftPoint.y + height) > 1 ? 1 - this.bottomLeftPoint.y : height;
			uv[1] = uv[0] + new Vector2(tmpWidth, tmpHeight);
			uv[2] = uv[0] + new Vector2(tmpWidth, 0);
			uv[3] = uv[0] + new Vector2(0, tmpHeight);

			return uv;
		}

		/// <summary>
		/// Return specific UV point: BLeft, TRight, BRight, TLeft
		/// </summary>
		/// <returns>The <see cref="DORDAVIO.Entity.UVZone"/> points.</returns>
		/// <param name="i">Specific point i=0..3.</param>
		public Vector2 getUVPoint(int i){

			float tmpWidth = (this.bottomLeftPoint.x + width) > 1 ? 1 - this.bottomLeftPoint.x : width;
			float tmpHeight = (this.bottomLeftPoint.y + height) > 1 ? 1 - this.bottomLeftPoint.y : height;

			switch (i) {
				case 0:
					return bottomLeftPoint;
				case 1:
					return bottomLeftPoint + new Vector2(tmpWidth, tmpHeight);
				case 2:
					return bottomLeftPoint + new Vector2(tmpWidth, 0);
				case 3:
					return bottomLeftPoint + new Vector2(0, tmpHeight);
				default:
					// Indexes outside 0..3 give the zero vector.
					return Vector2.zero;
			}
		}
	}
}
