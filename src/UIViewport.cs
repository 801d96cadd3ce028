using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it use the specified point as its center, adjusting the viewport rect as necessary.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Runs after all Update calls so the viewport follows anchors that moved this frame. Both
	/// anchors must be set, or the camera is left as it is.
	/// </summary>
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 TL = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 BR = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so the bottom-right point gives the rect's origin. On 800x600
			// with TL at (200,450) and BR at (600,150), the rect is (0.25,0.25,0.5,0.5).
			Rect rect = new Rect(TL.x / Screen.width, BR.y / Screen.height,
				(BR.x - TL.x) / Screen.width, (TL.y - BR.y) / Screen.height);

			float screenSize = (fullSize * rect.height);
			// Values are written only when they change, which avoids touching the camera every
			// frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != screenSize) mCam.orthographicSize = screenSize;
		}
	}
}
