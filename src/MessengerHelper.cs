/*
 * Keeps its game object across scene loads; its OnLevelWasLoaded does nothing.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
	private void Awake(){
		DontDestroyOnLoad (this.gameObject);
	}
	public void OnLevelWasLoaded() {
	}
}
