using UnityEngine;

public class LoadExamples:MonoBehaviour {

	/// <summary>
	/// The body is empty, so a call does nothing for any level.
	/// </summary>
	public void LoadExample( string level){
	}

}
