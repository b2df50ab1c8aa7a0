/*
 * Draws text as a mesh with one textured quad per character, taking sizes and UVs from a font
 * database built from a config string. A coroutine adds each frame's time to the board's shared
 * timer and redraws its formatted value every frame until it is stopped. Setting Active draws the
 * Text field once on the next Update. Start runs the coroutine itself, and StartTimer and
 * StopTimer start and stop it by name.
 */
using UnityEngine;
using System.Collections;
using DORDAVIO.Utils;
using DORDAVIO.Entity;

namespace APP{
	public class TimerCtrl : MonoBehaviour {

		public Material TextureMaterial;
		public float Height = 1f;
		public Alignment TextAlign = Alignment.Center;
		public string Text;
		public bool Active;

		public string FontDbConfig;

		private FontDB fontDB;
		private float alignShift;
		
		void Start(){
			renderer.material = TextureMaterial;
			fontDB = new FontDB(FontDbConfig);
						
			// Starting the coroutine by name is what lets StopCoroutine with the same name end it.
			StartCoroutine("ieStart");
		}
		
		void Update(){
			if (Active){
				draw(Text);
				Active = false;
			}
		}
		
		public void StartTimer(){
			StartCoroutine("ieStart");
		}
		
		public void StopTimer(){
			StopCoroutine("ieStart");
		}
		
		IEnumerator ieStart(){
			while(true){
				// Elapsed time builds up on the board singleton, not in this component.
				BoardData.Instance.Timer += Time.deltaTime;
				draw(BoardData.Instance.getTimer());
				
				yield return null;
			}
		}
		
		public void draw(string text){
			
			//scale
			float strLength = fontDB.GetStringLengthUv(text);
			float heightChar = fontDB.GetCharUvHeight();
			// The width in world units is the text's UV length divided by one character's UV
			// height, times Height. For example, UV length 0.6, character height 0.1 and Height 1
			// give scaleX 6.
			float scaleX = strLength / heightChar * Height;
			transform.localScale = new Vector3(scaleX,Height,0.1f);
			float shift = 0;
			switch (TextAlign){
				case Alignment.Left:
					// Left and right alignment move the position by half the width; the shift of the
					// last draw is taken back, so repeated draws keep the text in place.
					shift = scaleX/2;
					break;
				case Alignment.Right:
					shift = -scaleX/2;
					break;									
				default:								
					break;
			}
			transform.position += new Vector3(shift - alignShift,0,0);
			alignShift = shift;
			
			int textLength = text.Length;												//num char
			Vector3[] newVertices = new Vector3[textLength*4];
			Vector2[] newUV = new Vector2[textLength*4];
			int[] newTriangles = new int[textLength*6];
			Vector3[] newNormals = new Vector3[textLength*4];
			
			// Vertex x values are fractions of strLength and y values run from 0 to 1. Subtracting
			// 0.5 centres the mesh on the local origin, and localScale then sets its size.
			Vector3 offSet = new Vector3(0.5f,0.5f,0);
			
			Vector3 inc = Vector3.zero;
			
			for(int i = 0; i < textLength; ++i){
				
				// A space only moves the pen forward, so its vertex, triangle and UV slots stay
				// zero.
				if (text[i] == ' '){
					inc += new Vector3(fontDB.GetWhitespaceUvWidth()/strLength,0,0);
				
				}else{
					
					UVZone uvZone = fontDB.GetCharUvZone(text[i]);
					
					float charWidth = uvZone.width/strLength;
					
					newVertices[i*4] = inc - offSet;
					newVertices[i*4 + 1] = inc + new Vector3(charWidth,1,0) - offSet;
					newVertices[i*4 + 2] = inc + new Vector3(charWidth,0,0) - offSet;
					newVertices[i*4 + 3] = inc + new Vector3(0,1,0) - offSet;
					inc += new Vector3(charWidth,0,0);
					
					// Each character is two triangles, (0,1,2) and (1,0,3), over its bottom-left,
					// top-right, bottom-right and top-left vertices.
					newTriangles[i*6] = i*4;
					newTriangles[i*6 + 1] = i*4 + 1;
					newTriangles[i*6 + 2] = i*4 + 2;
					newTriangles[i*6 + 3] = i*4 + 1;
					newTriangles[i*6 + 4] = i*4;
					newTriangles[i*6 + 5] = i*4 + 3;
					
					newNormals[i*4] = Vector3.back;
					newNormals[i*4 + 1] = Vector3.back;
					newNormals[i*4 + 2] = Vector3.back;
					newNormals[i*4 + 3] = Vector3.back;
					
					Vector2[] uvPoints = uvZone.getUVPoints();
					newUV[i*4] = uvPoints[0];
					newUV[i*4 + 1] = uvPoints[1];
					newUV[i*4 + 2] = uvPoints[2];
					newUV[i*4 + 3] = uvPoints[3];
				}
			}																						
			
			Mesh mesh = ((MeshFilter)transform.GetComponent("MeshFilter")).mesh;
			// Clearing first lets arrays of a different length be assigned without the old
			// triangles pointing past the new vertices.
			mesh.Clear();
			mesh.vertices = newVertices;
			mesh.triangles = newTriangles;
			mesh.normals = newNormals;
			mesh.uv = newUV;
			
		}
		
	}
}
