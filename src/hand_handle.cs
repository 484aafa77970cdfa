/*
 * Sets level to 1 when the active scene is named level1, and does nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class hand_handle : MonoBehaviour {
	int level;
	void Start () {
		if (SceneManager.GetActiveScene().name=="level1") {
			level = 1;
		}
	}
	void Update () {
	
	}
}
