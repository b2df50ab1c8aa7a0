/*
 * Lazily created shared flags: Lock is raised by locking effects, Pause holds slides, and Stop
 * ends movement and rotation.
 */
using UnityEngine;

namespace DORDAVIO.Utils {
	public class GameState {

		private static GameState _me = null;
		public static GameState Instance {
			get {
				_me = (_me == null)?new GameState():_me;
				return _me;
			}
		}

		public bool Lock = false;
		public bool Pause = false;
		public bool Stop = false;
	}
}
