/*
 * Spins this object at a per-axis speed in degrees per second, either until Playing turns false or
 * until a given total angle is covered, with optional locking through GameState.Lock. Pause is not
 * checked, so rotation goes on while paused.
 */
using UnityEngine;
using System.Collections;
using DORDAVIO.Utils;

namespace DORDAVIO.Effect {
	public class RotateController : MonoBehaviour {
		public bool Stop = false;

		public bool Playing {
			get { return !GameState.Instance.Stop && !Stop; }
		}

		// Use this for initialization
		void Start() {
		
		}

		public void Rotate(Vector3 angleSpeed) {
			this.StartCoroutine(this.ieRotate(angleSpeed, false));
		}

		public void Rotate(Vector3 angleSpeed, bool lockBoard) {
			this.StartCoroutine(this.ieRotate(angleSpeed, lockBoard));
		}

		public void Rotate(Vector3 angleSpeed, float length) {
			this.StartCoroutine(this.ieRotate(angleSpeed, length, false));
		}

		public void Rotate(Vector3 angleSpeed, float length, bool lockBoard) {
			this.StartCoroutine(this.ieRotate(angleSpeed, length, lockBoard));
		}

		IEnumerator ieRotate(Vector3 angleSpeed, bool lockBoard) {
			GameState.Instance.Lock = (lockBoard)?true:GameState.Instance.Lock;
			while (Playing) {
				transform.Rotate(angleSpeed * Time.deltaTime);
				yield return null;
			}
			GameState.Instance.Lock = (lockBoard)?false:GameState.Instance.Lock;
		}

		IEnumerator ieRotate(Vector3 angleSpeed, float length, bool lockBoard) {
			GameState.Instance.Lock = (lockBoard)?true:GameState.Instance.Lock;
			float rotated = 0;
			while (rotated < length && Playing) {
				transform.Rotate(angleSpeed * Time.deltaTime);
				// Progress adds the length of the speed vector each frame; with (0, 0, 90) and
				// length 180 it stops after about two seconds, possibly overshooting by one
				// frame's step.
				rotated += angleSpeed.magnitude * Time.deltaTime;
				yield return null;
			}
			GameState.Instance.Lock = (lockBoard)?false:GameState.Instance.Lock;
		}
	}
}
