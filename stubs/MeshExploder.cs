// Stand-in for the Mesh Exploder asset: Explode() is the visual break-up of the object's mesh;
// with nothing drawn here, it hides the object's renderers.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public void Explode ()
	{
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer> ())
			r.enabled = false;
	}
}
