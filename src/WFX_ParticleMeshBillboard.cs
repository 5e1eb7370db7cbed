/*
 * Keeps a particle system's mesh facing whichever camera is rendering, by rewriting a private copy
 * of its vertices before each render from the positions saved on wake.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard: MonoBehaviour {

	Mesh mesh;
	Vector3[] vertices;
	Vector3[] rvertices;
	
	void Awake(){
		// Instantiating gives this renderer its own mesh, so rewriting vertices leaves the shared
		// asset untouched.
		mesh = (Mesh)Instantiate( GetComponent<ParticleSystemRenderer>().mesh );
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		vertices = new Vector3[ mesh.vertices.Length ];
		for( int i = 0; i < vertices.Length; i ++ ){
			vertices[i] = mesh.vertices[i];
		}
		rvertices = new Vector3[ vertices.Length ];
	}

	void OnWillRenderObject() {
		if( mesh == null || Camera.current == null )
			return;
		
		Quaternion rotation = Quaternion.LookRotation( Camera.current.transform.forward, Camera.current.transform.up );
		Quaternion inverted = Quaternion.Inverse( transform.rotation );
		
		for( int i = 0; i < rvertices.Length; i ++ ){
			rvertices[i] = rotation * vertices[i];
			// Undoing the object's own rotation means the camera-facing result holds once the
			// transform is applied.
			rvertices[i] = inverted * rvertices[i];
		}
		
		mesh.vertices = rvertices;
	}

	void OnDestroy() {
		// The copy made on wake belongs to this instance alone.
		Destroy( mesh );
	}

}
