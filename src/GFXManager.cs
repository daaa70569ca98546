using UnityEngine;

public class GFXManager : MonoBehaviour {

	NcEffectAniBehaviour[] particleSystems;

	// Use this for initialization
	void Awake () {
		//get all particleSystems
		particleSystems = GetComponentsInChildren<NcEffectAniBehaviour>(true);
	}
	
	/// <summary>
	/// Resets only the child effects collected in Awake, inactive ones included. Children added
	/// after Awake are not reset.
	/// </summary>
	void OnEnable(){
		for(byte i=0; i<particleSystems.Length; i++){
			particleSystems[i].OnResetReplayStage(true);
		}
	}
}
