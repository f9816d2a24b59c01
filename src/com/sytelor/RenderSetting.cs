using UnityEngine;
using UnityEngine.Rendering;

namespace com.sytelor
{
	/// <summary>
	/// A room scene's render values, kept on its root object; RoomSceneItemModel copies them into
	/// RenderSettings when the room opens.
	/// </summary>
	public class RenderSetting : MonoBehaviour
	{
		public Color AmbientEquatorColor = Color.gray;
		public Color AmbientGroundColor = Color.gray;
		public float AmbientIntensity = 1f;
		public Color AmbientLight = Color.gray;
		public SphericalHarmonicsL2 AmbientProbe;
		public Color AmbientSkyColor = Color.gray;
		public Cubemap CustomReflection;
		public DefaultReflectionMode DefaultReflectionMode;
		public int DefaultReflectionResolution = 128;
		public float FlareFadeSpeed = 3f;
		public float FlareStrength = 1f;
		public bool Fog;
		public Color FogColor = Color.gray;
		public float FogDensity = 0.01f;
		public float FogEndDistance = 300f;
		public FogMode FogMode = FogMode.ExponentialSquared;
		public float FogStartDistance;
		public float HaloStrength = 0.5f;
		public int ReflectionBounces = 1;
		public float ReflectionIntensity = 1f;
	}
}
