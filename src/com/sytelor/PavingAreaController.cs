using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// The touch input of one paving area: a tap paves it; a drag moves its tiles or turns them,
	/// when the area supports it and AppConfig allows it (the tool panel's move/rotate switches).
	/// </summary>
	public class PavingAreaController : MonoBehaviour
	{
		private bool _canOffset;
		private bool _canRotate;
		private bool _isDragged;
		private PavingAreaScheme.State _before;

		private void Awake()
		{
			// A copied area (the waist line's) already carries the controller of its source.
			if (GetComponents<PavingAreaController>().Length > 1)
			{
				Destroy(this);
			}
		}

		public void SupportRST()
		{
			_canOffset = true;
			_canRotate = true;
		}

		public void SupportOffsetAndRotation()
		{
			_canOffset = true;
			_canRotate = true;
		}

		/// <summary>
		/// Scaling has no gesture here, so only the offset is taken.
		/// </summary>
		public void SupportOffsetAndScale()
		{
			_canOffset = true;
		}

		public void OnlySupportOffset()
		{
			_canOffset = true;
		}

		/// <summary>
		/// Null where the room set no scheme (a waistline copy that InitScene's loop did not visit).
		/// </summary>
		private PavingAreaScheme _scheme
		{
			get { return GetComponent<PavingAreaScheme>(); }
		}

		private void OnClick()
		{
			if (!_isDragged)
			{
				PavingManager.Instance.Pave(_scheme);
			}
		}

		private void OnPress(bool isPressed)
		{
			if (null == _scheme)
			{
				return;
			}
			if (isPressed)
			{
				_isDragged = false;
				_before = _scheme.Capture();
			}
			else if (null != _before)
			{
				_scheme.Record(_before);
				_before = null;
			}
		}

		/// <summary>
		/// A drag across the whole screen height moves the tiles by one texture repeat, or a drag
		/// across the screen width turns them half a turn.
		/// </summary>
		private void OnDrag(Vector2 delta)
		{
			if (null == _scheme)
			{
				return;
			}
			Material mat = _scheme.Material;
			if (AppConfig.IsEnableTileOffset && _canOffset)
			{
				_isDragged = true;
				ShaderUtility.SetOffset(mat, ShaderUtility.GetOffset(mat) - delta / Screen.height);
			}
			else if (AppConfig.IsEnableTileRotation && _canRotate)
			{
				_isDragged = true;
				ShaderUtility.SetRotation(mat, ShaderUtility.GetRotation(mat) + delta.x * 180f / Screen.width);
			}
		}
	}
}
