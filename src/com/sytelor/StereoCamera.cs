using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// Stereo (VR) mode of one room camera: split screen gives the left half to this camera and the
	/// right half to a right-eye copy beside it; off restores the camera's own view.
	/// </summary>
	public class StereoCamera : MonoBehaviour
	{
		private const float EyeSeparation = 0.064f;

		private Camera _rightEye;
		private Rect _rect;
		private bool _isRectKept;

		public void EnableVR(bool isEnabled, bool splitScreen)
		{
			var cam = GetComponent<Camera>();
			if (null == cam)
			{
				return;
			}
			if (!_isRectKept)
			{
				_rect = cam.rect;
				_isRectKept = true;
			}
			bool isSplitScreen = isEnabled && splitScreen;
			cam.rect = isSplitScreen ? new Rect(0, 0, 0.5f, 1) : _rect;
			if (isSplitScreen && null == _rightEye)
			{
				var go = new GameObject("Right Eye");
				go.transform.SetParent(transform);
				go.transform.localPosition = new Vector3(EyeSeparation, 0, 0);
				go.transform.localEulerAngles = Vector3.zero;
				_rightEye = go.AddComponent<Camera>();
				_rightEye.fieldOfView = cam.fieldOfView;
				_rightEye.cullingMask = cam.cullingMask;
				_rightEye.clearFlags = cam.clearFlags;
				_rightEye.depth = cam.depth;
				_rightEye.rect = new Rect(0.5f, 0, 0.5f, 1);
			}
			if (null != _rightEye)
			{
				_rightEye.gameObject.SetActive(isSplitScreen);
			}
		}
	}
}
