using UnityEngine;

public class Example : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Loads VJ gameplay as soon as this scene starts.
		FENRARIXScene.LoadVJGameplay();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
