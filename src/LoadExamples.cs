using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadExamples:MonoBehaviour {

	/// <summary>
	/// Loads the scene named level.
	/// </summary>
	public void LoadExample( string level){
		SceneManager.LoadScene( level);
	}

}
