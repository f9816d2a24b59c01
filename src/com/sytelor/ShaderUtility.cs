/*
 * Hides the paving shaders' property names behind setters and getters named by meaning;
 * per-material calls write straight to the given material, while the global ones set a value every
 * shader reads. ChannelTextures and ChannelHides share one index: 0 is the main channel, then red,
 * green and blue, the same order PavingManager fills its channels in.
 */
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// Reads and writes the paving shaders' values: per material (channel textures, mask, gap,
	/// tile offset and rotation) and global (light intensity, reflection).
	/// </summary>
	public sealed class ShaderUtility
	{
		public static readonly string[] ChannelTextures = {"_MainTex", "_RedTex", "_GreenTex", "_BlueTex"};
		public static readonly string[] ChannelHides = {"_HideMainTex", "_HideRedTex", "_HideGreenTex", "_HideBlueTex"};
		private const string GapTex = "_GapTex";
		private const string MaskTex = "_MaskTex";

		/// <summary>
		/// Holds the last value written, because only the setter touches the shader global; it
		/// reads 0 until something sets it, whatever the shaders hold.
		/// </summary>
		private static float _globalReflection;

		/// <summary>
		/// Write-only: the value is not kept anywhere, so nothing here can read it back.
		/// </summary>
		public static float GlobalLightIntensity
		{
			set { Shader.SetGlobalFloat("_GlobalLightIntensity", value); }
		}

		public static float GlobalReflection
		{
			get { return _globalReflection; }
			set
			{
				_globalReflection = value;
				Shader.SetGlobalFloat("_GlobalReflection", value);
			}
		}

		public static void SetFloat(Material mat, string name, float value)
		{
			mat.SetFloat(name, value);
		}

		public static void SetTexture(Material mat, string name, Texture texture)
		{
			mat.SetTexture(name, texture);
		}

		public static void SetMaskTexture(Material mat, Texture texture)
		{
			mat.SetTexture(MaskTex, texture);
		}

		public static void SetGapTexture(Material mat, Texture texture)
		{
			mat.SetTexture(GapTex, texture);
		}

		public static void SetGapScale(Material mat, Vector2 scale)
		{
			mat.SetTextureScale(GapTex, scale);
		}

		public static void SetGapOffset(Material mat, Vector2 offset)
		{
			mat.SetTextureOffset(GapTex, offset);
		}

		public static Vector2 GetMaskOffset(Material mat)
		{
			return mat.GetTextureOffset(MaskTex);
		}

		/// <summary>
		/// Moves the mask alone, unlike SetOffset, which moves the tiles, gap and mask together.
		/// </summary>
		public static void SetMaskOffset(Material mat, Vector2 offset)
		{
			mat.SetTextureOffset(MaskTex, offset);
		}

		/// <summary>
		/// A null material (no area chosen yet) reads as 0 and ignores writes.
		/// </summary>
		public static float GetGapWidth(Material mat)
		{
			return null == mat ? 0 : mat.GetFloat("_GapWidth");
		}

		public static void SetGapWidth(Material mat, float width)
		{
			if (null != mat)
			{
				mat.SetFloat("_GapWidth", width);
			}
		}

		/// <summary>
		/// With no material the gap reads as white, and SetGapColor then does nothing.
		/// </summary>
		public static Color GetGapColor(Material mat)
		{
			return null == mat ? Color.white : mat.GetColor("_GapColor");
		}

		public static void SetGapColor(Material mat, Color color)
		{
			if (null != mat)
			{
				mat.SetColor("_GapColor", color);
			}
		}

		/// <summary>
		/// The tiles' offset is the main texture's; the gap and mask textures move with it.
		/// </summary>
		public static Vector2 GetOffset(Material mat)
		{
			return mat.mainTextureOffset;
		}

		/// <summary>
		/// Only the change is passed on: going from (0.2, 0) to (0.5, 0) gives a delta of (0.3, 0),
		/// which is added to the gap and mask offsets, so their own head start over the tiles is
		/// kept.
		/// </summary>
		public static void SetOffset(Material mat, Vector2 offset)
		{
			Vector2 delta = offset - mat.mainTextureOffset;
			mat.mainTextureOffset = offset;
			mat.SetTextureOffset(GapTex, mat.GetTextureOffset(GapTex) + delta);
			mat.SetTextureOffset(MaskTex, mat.GetTextureOffset(MaskTex) + delta);
		}

		/// <summary>
		/// Degrees, as SetRotation writes them; this and the offset and texture calls need a
		/// material, since only the gap width and colour methods check for null.
		/// </summary>
		public static float GetRotation(Material mat)
		{
			return mat.GetFloat("_Rotation");
		}

		public static void SetRotation(Material mat, float degrees)
		{
			mat.SetFloat("_Rotation", degrees);
		}
	}
}
