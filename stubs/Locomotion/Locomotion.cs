// Stand-in for the outside animation scripts (Locomotion system): only the types src/ names.
using UnityEngine;

public class PlatformCharacterController : MonoBehaviour { }

public class AnimationController : MonoBehaviour { }

public class DrawArea
{
	public Vector3 min;
	public Vector3 max;
	public Vector3 canvasMin = new Vector3(0, 0, 0);
	public Vector3 canvasMax = new Vector3(1, 1, 1);

	public DrawArea(Vector3 min, Vector3 max)
	{
		this.min = min;
		this.max = max;
	}

	public virtual Vector3 Point(Vector3 p)
	{
		return p;
	}
}
