// Stand-in for the bl_CameraOrbit asset: the garage's orbit camera. It turns its camera to face
// Target each frame; no orbiting input.
using UnityEngine;

public class bl_CameraOrbit : MonoBehaviour
{
	public Transform Target;

	void LateUpdate()
	{
		if (Target) transform.LookAt(Target);
	}
}
