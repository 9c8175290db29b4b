using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Core;
 
namespace Controller {
// The game manager. Primarily handles switching scenes as well as the player data.
	public class GameManager : MonoBehaviour {

		[SerializeField] private List<FightSetup> fights;

		private string currentFightScene;

		public bool hasLastSelectionCameraData = false;
		public Vector3 lastSelectionCameraPosition = Vector3.zero;
		public float lastSelectionCameraSize = 0f;

		/// <summary>
		/// A scene won twice is added twice; Contains is unaffected.
		/// </summary>
		private List<string> completedScenes = new List<string>();

		private PlayerUI playerUI;

		private AudioSource confirmSFX;
		        

		public void SetPlayerUI(PlayerUI pui) {
			playerUI = pui;
		}

		private void Awake() {
			// only one GameManager should exist
			if (GameObject.FindObjectsOfType<GameManager>().Length > 1) {
				DestroyImmediate(this.gameObject);
				return;
			}
			// don't destroy this object, it has data
			DontDestroyOnLoad(this.gameObject);
			confirmSFX = GetComponent<AudioSource>();
		}


		// start fight in given scene
		public void StartFight(string sceneName) {
			confirmSFX.Play();
			currentFightScene = sceneName;
			SceneManager.LoadScene(sceneName);
			// Runs on this persistent object, so the coroutine survives the old scene being
			// unloaded.
			StartCoroutine(WaitFrames());
		}

		/// <summary>
		/// LoadScene only swaps scenes on the next frame, so waiting for two frame ends lets the
		/// fight scene's objects exist before FindObjectOfType looks for Fight.
		/// </summary>
		IEnumerator WaitFrames() {
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			// tell fight script to call startFight
			GameObject.FindObjectOfType<Fight>().StartFight(this);
		}

		public bool IsCompleted(string sceneName) {
			return completedScenes.Contains(sceneName);
		}

		// Player Died, switch to gameOver UI
		public void PlayerDied() {
			Player pc = GameObject.FindObjectOfType<Player>();
			if (pc != null) {
				pc.OnPlayerDeath();
			} 
			if (playerUI != null) {
				playerUI.OnDeath(this);
			} else {
				Debug.LogError("No PlayerUI found");
			}
		}

		// Fight Won, return to map scene and set fight scene as completed
		public void FinishedFight() {
			StartCoroutine(SwitchSceneBack(2f));
			// Recorded immediately while the map reload waits two seconds, so IsCompleted is
			// already true once the map loads.
			completedScenes.Add(currentFightScene);
			currentFightScene = string.Empty;
		}

		// Fight Aborted, return to map scene 
		public void AbortFight() {
			StartCoroutine(SwitchSceneBack(2f));
			currentFightScene = string.Empty;
		}

		public void ReturnToMap() {
			StartCoroutine(SwitchSceneBack(0.0125f));
			currentFightScene = string.Empty;
		}

		private IEnumerator SwitchSceneBack(float delay) {
			yield return new WaitForSeconds(delay);
			// Build index 0 is the map scene.
			SceneManager.LoadScene(0);
		}

		

	}

}
