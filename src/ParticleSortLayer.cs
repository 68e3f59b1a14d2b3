using UnityEngine;

//This script assigns string values to the sorting layer of a particle
//simulator instead of having to define the layer ID
public class ParticleSortLayer : MonoBehaviour {

	public string Layer = "Default";

	// Use this for initialization
	void Start() {
		if(GetComponent<ParticleSystem>() != null) {
			// Applied once at Start, so later changes to Layer have no effect. The name must match
			// a sorting layer defined in the project.
			GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = Layer;
		}
	}
	
	// Update is called once per frame
	void Update() {
	
	}
}
