/*
 * On each LateUpdate, fits this camera's viewport to the screen area between two world markers, as
 * seen by a source camera that defaults to Camera.main. The markers' screen points are divided by
 * the screen size to get a normalized rect. The orthographic size is fullSize scaled by that
 * rect's height, and both values are assigned only when they change.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour {

	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start()
	{
		mCam = GetComponent<Camera> ();

		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 screenTopLeft = sourceCamera.WorldToScreenPoint (topLeft.position);
			Vector3 screenBottomRight = sourceCamera.WorldToScreenPoint (bottomRight.position);

			// Screen y grows upward, so the bottom-right marker gives the rect's y origin and the
			// height is top minus bottom.
			Rect viewRect = new Rect (screenTopLeft.x / Screen.width, screenBottomRight.y / Screen.height,
				(screenBottomRight.x - screenTopLeft.x) / Screen.width, (screenTopLeft.y - screenBottomRight.y) / Screen.height);

			float size = fullSize * viewRect.height;

			if (viewRect != mCam.rect)
			{
				mCam.rect = viewRect;
			}

			if (mCam.orthographicSize != size)
			{
				mCam.orthographicSize = size;
			}
		}
	}
}
