/*
 * Spawns one debri prefab per Spawn call, placed around this object.
 */
using UnityEngine;

public class DebriSpawn : MonoBehaviour
{
		private Transform _transform;
		public GameObject debri;

		void Start ()
		{
				_transform = transform;
		}

		public void Spawn (float speed)
		{
				// Integer Random.Range gives -8 to 7 on x and y. z adds speed/3, so speed 30
				// places the debri 10 units ahead. The sum is treated as a point local to this
				// transform.
				Vector3 pos = transform.TransformPoint (_transform.localPosition.x + Random.Range (-8, 8), _transform.localPosition.y + Random.Range (-8, 8), _transform.localPosition.z + 10 * speed / 30);
				Instantiate (debri, pos, Quaternion.identity);
		}
}
