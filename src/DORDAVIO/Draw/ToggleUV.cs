/*
 * Shows one quad textured with one of two regions of its material's texture, chosen by TurnOn.
 * Start converts the pixel regions to UV zones against the material's main texture and draws;
 * Update redraws only when TurnOn differs from the value used in the last draw.
 */
using UnityEngine;
using DORDAVIO.Entity;
using DORDAVIO.Utils;

namespace DORDAVIO.Draw {
	public class ToggleUV : MonoBehaviour {
		public Material material = null;

		public ImageZone onTexture = null;
		public ImageZone offTexture = null;

		bool lastStatus = false;
		public bool TurnOn = true;

		//B T
		//T B
		private Vector3[] vertices = new Vector3[]{
			new Vector3(-0.5f, -0.5f, 0),
			new Vector3(0.5f,   0.5f, 0),
			new Vector3(0.5f,  -0.5f, 0),
			new Vector3(-0.5f,  0.5f, 0)
		};

		private int[] triangles = new int[]{
			0,1,2,		//(BLeft,TRight,BRight)	
			1,0,3		//(TRight,BLeft,Tleft)
		};

        //Normal direction
		private Vector3[] normals = new Vector3[]{
			Vector3.back,
			Vector3.back,
			Vector3.back,
			Vector3.back
		};

		private UVZone onUV = null;
		private UVZone offUV = null;

        /// <summary>
        /// Replacing a zone does not redraw by itself; it shows on the next draw, which needs a
        /// change of TurnOn.
        /// </summary>
        public UVZone OnUV {
            set { this.onUV = value; }
        }

        public UVZone OffUV {
            set { this.offUV = value; }
        }

		void Start(){
			renderer.material = material;
			onUV = UvUtils.Instance.getUvZone (onTexture, material);
			offUV = UvUtils.Instance.getUvZone (offTexture, material);
			this.draw ();
		}

		void Update() {
			if (lastStatus != TurnOn) {
				draw();
			}
		}

		void draw(){
			UVZone uvZone = TurnOn?onUV:offUV;

			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvZone.getUVPoints();

			lastStatus = TurnOn;
		}
	}
}
