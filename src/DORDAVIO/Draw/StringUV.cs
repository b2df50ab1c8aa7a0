/*
 * Renders a line of text as one mesh with a textured quad per glyph, cut from a font texture whose
 * layout FontDB loads in Start. Setting Active makes the next Update draw Text once and clear the
 * flag; draw builds the mesh inside a unit square and stretches it through localScale.
 */
using UnityEngine;
using DORDAVIO.Entity;
using DORDAVIO.Utils;

namespace DORDAVIO.Draw {
	public class StringUV : MonoBehaviour {

		public Material TextureMaterial = null;
		public string Text = null;
		public bool Active = false;
		public string FontDbConfig = null;
		public float Height = 1f;
		public Alignment TextAlign = Alignment.Center;

		FontDB fontDB = null;
		float alignShift = 0f;

		void Start() {
			renderer.material = TextureMaterial;
            
			fontDB = new FontDB(FontDbConfig);
		}

		void Update() {
			if (Active) {
				this.draw(this.Text);
				this.Active = false;
			}
		}

		public void draw(string text) {
			float textWidth = fontDB.GetStringLengthUv(text);
			float charUvHeight = fontDB.GetCharUvHeight();
			// This is the text's width-to-height ratio times Height: a text width of 0.5 and a
			// glyph height of 0.25 in UV units, with Height 1, give an x scale of 2. Empty text
			// gives 0.
			float scaleValue = textWidth / charUvHeight * Height;
			transform.localScale = new Vector3(scaleValue, Height, 0.1f);
			// The alignment shift replaces the one of the last draw, so redraws keep the text in place.
			float shift = 0f;
			switch (this.TextAlign) {
				case Alignment.Left:
					shift = scaleValue/2f;
					break;
				case Alignment.Right:
					shift = -scaleValue/2f;
					break;
			}
			transform.position += new Vector3(shift - alignShift, 0, 0);
			alignShift = shift;

			int textLength = text.Length;

			// There are slots for every character; spaces and glyphs missing from the font keep
			// zeroed slots, whose triangles all point at vertex 0 and draw nothing.
			Vector3[] vertices = new Vector3[textLength * 4];
			Vector2[] uvs = new Vector2[textLength * 4];
			int[] triangles = new int[textLength * 6];
			Vector3[] normals = new Vector3[textLength * 4];

			Vector3 offset = new Vector3(0.5f, 0.5f, 0);

			Vector3 nextPos = Vector3.zero;
			for (int i = 0; i < textLength; i++) {
				if (text[i] == ' ') {
					nextPos += new Vector3(fontDB.GetWhitespaceUvWidth() / textWidth, 0, 0);
					continue;
				}

				//UV Zone
				UVZone charUVZone = fontDB.GetCharUvZone(text[i]);
				if (charUVZone == null) {
					continue;
				}
				// Widths are divided by the whole text width so the glyphs span exactly one unit
				// before scaling; widths 0.1 and 0.3 become 0.25 and 0.75.
				float charWidth = charUVZone.width / textWidth;

				//Draw Position
				vertices[i * 4] = nextPos - offset;
				// The corners run bottom-left, top-right, bottom-right, top-left, the order that
				// UVZone.getUVPoints returns.
				vertices[i * 4 + 1] = nextPos + new Vector3(charWidth, 1, 0) - offset;
				vertices[i * 4 + 2] = nextPos + new Vector3(charWidth, 0, 0) - offset;
				vertices[i * 4 + 3] = nextPos + new Vector3(0, 1, 0) - offset;
				nextPos += new Vector3(charWidth, 0, 0);

				//Triangles
				triangles[i * 6] = i * 4;
				triangles[i * 6 + 1] = i * 4 + 1;
				triangles[i * 6 + 2] = i * 4 + 2;
				triangles[i * 6 + 3] = i * 4 + 1;
				triangles[i * 6 + 4] = i * 4;
				triangles[i * 6 + 5] = i * 4 + 3;

				//Normal Direction
				normals[i * 4] = Vector3.back;
				normals[i * 4 + 1] = Vector3.back;
				normals[i * 4 + 2] = Vector3.back;
				normals[i * 4 + 3] = Vector3.back;

				//uv mapping
				Vector2[] uvPoints = charUVZone.getUVPoints();
				uvs[i * 4] = uvPoints[0];
				uvs[i * 4 + 1] = uvPoints[1];
				uvs[i * 4 + 2] = uvPoints[2];
				uvs[i * 4 + 3] = uvPoints[3];
			}

			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvs;
		}
	}
}
