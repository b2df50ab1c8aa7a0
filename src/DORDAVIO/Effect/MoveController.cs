/*
 * Moves this object with coroutines, either sliding at a fixed speed or jumping between points,
 * once along a path or in a loop, with an optional wait at each point. Every routine runs only
 * while Playing holds, so setting Stop here or GameState.Stop ends them. With lockBoard a routine
 * sets the shared GameState.Lock at its start and clears it at its end; nested calls pass false,
 * so only the outer routine touches the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORDAVIO.Utils;

namespace DORDAVIO.Effect {
	public class MoveController : MonoBehaviour {

		public enum LoopMode {
			Repeat, Swing
		}

		public bool Stop = false;

		/// <summary>
		/// Pause is not part of this check; it only holds sliding in place, while waits and jumps
		/// go on.
		/// </summary>
		public bool Playing {
			get {
				return !GameState.Instance.Stop && !this.Stop;
			}
		}

		// Use this for initialization
		void Start() {
		
		}

		/// <summary>
		/// The shorter overloads fill in lockBoard false and a zero wait per point.
		/// </summary>
		public void SlideToPoint(Vector3 nextPos, float speed) {
			this.StartCoroutine(this.ieSlideToPoint(nextPos, speed, false));
		}

		public void SlideToPoint(Vector3 nextPos, float speed, bool lockBoard) {
			this.StartCoroutine(this.ieSlideToPoint(nextPos, speed, lockBoard));
		}

		public void SlideOnPath(Vector3[] path, float speed) {
			this.StartCoroutine(this.ieSlideOnPath(path, speed, false, 0));
		}

		public void SlideOnPath(Vector3[] path, float speed, bool lockBoard) {
			this.StartCoroutine(this.ieSlideOnPath(path, speed, lockBoard, 0));
		}

		public void SlideOnPath(Vector3[] path, float speed, bool lockBoard, float arrestTimeAtPoint) {
			this.StartCoroutine(this.ieSlideOnPath(path, speed, lockBoard, arrestTimeAtPoint));
		}

		public void SlideLoopOnPath(Vector3[] path, float speed, LoopMode mode) {
			this.StartCoroutine(this.ieSlideLoopOnPath(path, speed, mode, false, 0));
		}

		public void SlideLoopOnPath(Vector3[] path, float speed, LoopMode mode, bool lockBoard) {
			this.StartCoroutine(this.ieSlideLoopOnPath(path, speed, mode, lockBoard, 0));
		}

		public void SlideLoopOnPath(Vector3[] path, float speed, LoopMode mode, bool lockBoard, float arrestTimeAtPoint) {
			this.StartCoroutine(this.ieSlideLoopOnPath(path, speed, mode, lockBoard, arrestTimeAtPoint));
		}

		public void JumpOnPath(Vector3[] path, float arrestTimeAtPoint) {
			this.StartCoroutine(this.ieJumpOnPath(path, false, arrestTimeAtPoint));
		}

		public void JumpOnPath(Vector3[] path, bool lockBoard, float arrestTimeAtPoint) {
			this.StartCoroutine(this.ieJumpOnPath(path, lockBoard, arrestTimeAtPoint));
		}

		public void JumpLoopOnPath(Vector3[] path, LoopMode mode) {
			this.StartCoroutine(this.ieJumpLoopOnPath(path, mode, false, 0));
		}

		public void JumpLoopOnPath(Vector3[] path, LoopMode mode, bool lockBoard) {
			this.StartCoroutine(this.ieJumpLoopOnPath(path, mode, lockBoard, 0));
		}

		public void JumpLoopOnPath(Vector3[] path, LoopMode mode, bool lockBoard, float arrestTimeAtPoint) {
			this.StartCoroutine(this.ieJumpLoopOnPath(path, mode, lockBoard, arrestTimeAtPoint));
		}

		/// <summary>
		/// Counts down scaled frame time and ends early once Playing turns false; Pause does not
		/// hold it, and a timer of 0 or less ends at once.
		/// </summary>
		public IEnumerator ieCountDown(float timer) {
			while (timer > 0 && this.Playing) {
				timer -= Time.deltaTime;
				yield return null;
			}
		}

		public IEnumerator ieSlideToPoint(Vector3 target, float speed, bool lockBoard) {
			// Lock is one shared flag, so when two locking routines overlap, the first to finish
			// clears it for both.
			GameState.Instance.Lock = (lockBoard)?true:GameState.Instance.Lock;
			// MoveTowards never overshoots and lands exactly on the target, so the equality test
			// ends the loop; a speed of 0 keeps it running until Playing turns false.
			while (transform.position != target && Playing) {
				if (!GameState.Instance.Pause) {
					transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
				}
				yield return null;
			}
			GameState.Instance.Lock = (lockBoard)?false:GameState.Instance.Lock;
		}

		public IEnumerator ieSlideOnPath(Vector3[] path, float speed, bool lockBoard, float arrestTimeAtPoint) {
			// An empty path only waits one frame here; the method then goes on with nothing to
			// visit.
			if (path.Length < 1) {
				yield return null;
			}
			GameState.Instance.Lock = (lockBoard)?true:GameState.Instance.Lock;
			foreach (Vector3 nextPoint in path) {
				// Once Playing is false, each remaining step returns without moving, so the loop
				// runs out without reaching the rest of the points.
				yield return this.StartCoroutine(this.ieSlideToPoint(nextPoint, speed, false));
				yield return this.StartCoroutine(this.ieCountDown(arrestTimeAtPoint));
			}
			GameState.Instance.Lock = (lockBoard)?false:GameState.Instance.Lock;
		}

		public IEnumerator ieSlideLoopOnPath(Vector3[] path, float speed, LoopMode mode, bool lockBoard, float arrestTimeAtPoint) {
			if (path.Length < 1) {
				yield return null;
			}
			GameState.Instance.Lock = (lockBoard)?true:GameState.Instance.Lock;
			if (mode == LoopMode.Repeat) {
				//Circle queue
				Queue qPath = new Queue();
				// The current position leads the queue, so each round starts there: path A, B from
				// start S visits S, A, B, S, A, B, and each return to S is a snap, not a slide.
				qPath.Enqueue(transform.position);
				foreach(Vector3 pos in path) {
					qPath.Enqueue(pos);
				}

				Queue qSwap = new Queue();
				while (Playing && qPath.Count > 0) {
					Vector3 nextPos = (Vector3) qPath.Dequeue();
					// An empty qSwap marks the first point of a round, which is set directly
					// rather than slid to.
					if (qSwap.Count == 0) {
						transform.position = nextPos;
						qSwap.Enqueue(nextPos);
						continue;
					}
					yield return this.StartCoroutine(this.ieSlideToPoint(nextPos, speed, false));
					yield return this.StartCoroutine(this.ieCountDown(arrestTimeAtPoint));
					qSwap.Enqueue(nextPos);
					if (qPath.Count == 0) {
						qPath = qSwap;
						qSwap = new Queue();
					}
				}
			} else {
				//Circle stack
				Stack qPath = new Stack();
				// Pushing in reverse with the start on top pops S, A, B; the visited stack then
				// pops B, A, S, so the object swings S, A, B, A, S and snaps only onto the point
				// it already holds.
				int i = path.Length;
				while (i-- > 0)	{
					qPath.Push(path[i]);
				}
				qPath.Push(transform.position);

				Stack qSwap = new Stack();
				while (Playing && qPath.Count > 0) {
					Vector3 nextPos = (Vector3) qPath.Pop();
					if (qSwap.Count == 0) {
						transform.position = nextPos;
						qSwap.Push(nextPos);
						continue;
					}

					yield return this.StartCoroutine(this.ieSlideToPoint(nextPos, speed, false));
					yield return this.StartCoroutine(this.ieCountDown(arrestTimeAtPoint));
					qSwap.Push(nextPos);
					if (qPath.Count == 0) {
						qPath = qSwap;
						qSwap = new Stack();
					}
				}

			}
			// This line is reached after Playing turns false, or at once for an empty path, which
			// leaves nothing to visit after the snap to the start.
			GameState.Instance.Lock = (lockBoard)?false:GameState.Instance.Lock;
		}

		/// <summary>
		/// Moves instantly from point to point and waits after each one, the last included.
		/// </summary>
		public IEnumerator ieJumpOnPath(Vector3[] path, bool lockBoard, float arrestTimeAtPoint) {
			if (path.Length < 1) {
				yield return null;
			}
			GameState.Instance.Lock = (lockBoard)?true:GameState.Instance.Lock;
			foreach (Vector3 nextPoint in path) {
				transform.position = nextPoint;
				yield return this.StartCoroutine(this.ieCountDown(arrestTimeAtPoint));
			}
			GameState.Instance.Lock = (lockBoard)?false:GameState.Instance.Lock;
		}

		/// <summary>
		/// Uses the same round logic as ieSlideLoopOnPath, with each slide replaced by an instant
		/// move.
		/// </summary>
		public IEnumerator ieJumpLoopOnPath(Vector3[] path, LoopMode mode, bool lockBoard, float arrestTimeAtPoint) {
			if (path.Length < 1) {
				yield return null;
			}
			GameState.Instance.Lock = (lockBoard)?true:GameState.Instance.Lock;
			if (mode == LoopMode.Repeat) {
				//Circle queue
				Queue qPath = new Queue();
				qPath.Enqueue(transform.position);
				foreach(Vector3 pos in path) {
					qPath.Enqueue(pos);
				}

				Queue qSwap = new Queue();
				while (Playing && qPath.Count > 0) {
					Vector3 nextPos = (Vector3) qPath.Dequeue();
					if (qSwap.Count == 0) {
						transform.position = nextPos;
						qSwap.Enqueue(nextPos);
						continue;
					}
					transform.position = nextPos;
					yield return this.StartCoroutine(this.ieCountDown(arrestTimeAtPoint));
					qSwap.Enqueue(nextPos);
					if (qPath.Count == 0) {
						qPath = qSwap;
						qSwap = new Queue();
					}
				}
			} else {
				//Circle stack
				Stack qPath = new Stack();
				int i = path.Length;
				while (i-- > 0)	{
					qPath.Push(path[i]);
				}
				qPath.Push(transform.position);

				Stack qSwap = new Stack();
				while (Playing && qPath.Count > 0) {
					Vector3 nextPos = (Vector3) qPath.Pop();
					if (qSwap.Count == 0) {
						transform.position = nextPos;
						qSwap.Push(nextPos);
						continue;
					}

					transform.position = nextPos;
					yield return this.StartCoroutine(this.ieCountDown(arrestTimeAtPoint));
					qSwap.Push(nextPos);
					if (qPath.Count == 0) {
						qPath = qSwap;
						qSwap = new Stack();
					}
				}

			}
			GameState.Instance.Lock = (lockBoard)?false:GameState.Instance.Lock;
		}
	}
}
