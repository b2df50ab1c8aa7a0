/*
 * Sets up the board when the object wakes, by loading a saved game or, if loading fails, starting
 * a new one. It then asks each holder object, named HD1 to HD16, to lay out its cards. Public
 * methods reset the game, run auto-complete and check for a win, and each works through the shared
 * board singleton. Sounds play through one audio source that this component adds to itself.
 */
using UnityEngine;
using DORDAVIO.Utils;

namespace APP{
	public class GameManager : MonoBehaviour {

		private float _heightC;
		private float _widthC;
		private float _heightP;
		private float _widthP;
		private AudioSource _auSource;

		void Awake(){
		
			CardUvDb.Instance.initCfg();
			
			if(!BoardData.Instance.LoadGame()){
				BoardData.Instance.Initialize();
			}
						
			_heightP = Screen.height;
			_widthP = Screen.width;
			
			// Camera world height is twice the orthographic size, and width follows the screen
			// aspect: size 5 on a 1280x720 screen gives height 10 and width about 17.8.
			_heightC = Camera.main.orthographicSize * 2;
			_widthC = _heightC * _widthP / _heightP;
			
			_auSource = (AudioSource)gameObject.AddComponent("AudioSource");
			_auSource.loop = false;
		}

		// Use this for initialization
		void Start () {

			drawBoard();
	
		}
		
		public void ResetGame () {
			BoardData.Instance.Initialize();
			drawBoard();
		}

		public void AutoComplete () {
			if(BoardData.Instance.AutoComplete()){
				drawBoard();
			}
		}

		public void CheckWinner(){
			if(BoardData.Instance.isWinner()){
				PlaySound("au_winner");
			
				GameObject timer = GameObject.Find("t_timer");
				if (timer != null) {
					timer.SendMessage("StopTimer",SendMessageOptions.DontRequireReceiver);
				}
				PlayerPrefs.SetString(Constant.PREFS_DATA_KEY, null);

				GameObject winnerDialog = GameObject.Find(Constant.WINNER_DIALOG_NAME);
				if (winnerDialog != null){
					// Pulls the dialog 8 units lower in z.
					winnerDialog.transform.localPosition -= new Vector3(0f,0f,8f);
				}
			}
		}
		
		public void PlaySound(string clipName){
			
			_auSource.clip = (AudioClip) Resources.Load(clipName);
			// Stopping a clip that is still playing makes the new clip start from its beginning.
			if(_auSource.isPlaying){
				_auSource.Stop();
			}
			_auSource.Play();
		}

		void drawBoard(){
		
			for(int i = 0; i < 16; ++i){
				GameObject holder = GameObject.Find("HD" + (i+1));
				if (holder != null){
					holder.SendMessage("Initialize",SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
