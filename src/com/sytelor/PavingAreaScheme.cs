using System;
using System.Collections.Generic;
using UnityEngine;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// The scheme of one paving area: what its material shows (channel images, mask, offset,
	/// rotation, gap) and the pattern and products behind it. Init keeps the state the room was
	/// opened with, for Reset; each change is recorded as an undo command.
	/// </summary>
	public class PavingAreaScheme : MonoBehaviour
	{
		public RoomSceneSchemeModel Model;
		public Material Material;
		private State _original;
		private bool _isShowOriginal;

		public string AreaName
		{
			get { return transform.parent.name + "/" + name; }
		}

		public void Init()
		{
			Material = GetComponent<Renderer>().sharedMaterial;
			_original = Capture();
			_isShowOriginal = transform.parent.gameObject.activeSelf;
			Clean();
		}

		/// <summary>
		/// Forgets the recorded scheme: the area counts as never paved.
		/// </summary>
		public void Clean()
		{
			Model = new RoomSceneSchemeModel {AreaName = AreaName};
		}

		/// <summary>
		/// Back to the look and visibility the room was opened with.
		/// </summary>
		public void ResetMaterial()
		{
			SetState(_original);
			transform.parent.gameObject.SetActive(_isShowOriginal);
		}

		/// <summary>
		/// The model with the material's current values and visibility, for saving and sharing.
		/// </summary>
		public RoomSceneSchemeModel ToModel()
		{
			Vector2 offset = ShaderUtility.GetOffset(Material);
			Model.IsShow = gameObject.activeSelf && transform.parent.gameObject.activeSelf;
			Model.OffsetX = offset.x;
			Model.OffsetY = offset.y;
			Model.Rotation = ShaderUtility.GetRotation(Material);
			Model.GapWidth = ShaderUtility.GetGapWidth(Material);
			Color32 gapColor = ShaderUtility.GetGapColor(Material);
			Model.GapColor = string.Format("#{0:X2}{1:X2}{2:X2}", gapColor.r, gapColor.g, gapColor.b);
			return Model;
		}

		/// <summary>
		/// Applies a saved model; the channel images arrive when loaded.
		/// </summary>
		public void Restore(RoomSceneSchemeModel model)
		{
			ShaderUtility.SetOffset(Material, new Vector2((float) model.OffsetX, (float) model.OffsetY));
			ShaderUtility.SetRotation(Material, (float) model.Rotation);
			ShaderUtility.SetGapWidth(Material, (float) model.GapWidth);
			if (!string.IsNullOrEmpty(model.GapColor))
			{
				int rgb = Convert.ToInt32(model.GapColor.Substring(1), 16);
				ShaderUtility.SetGapColor(Material, new Color32((byte) (rgb >> 16), (byte) (rgb >> 8), (byte) rgb, 255));
			}
			transform.parent.gameObject.SetActive(model.IsShow);
			model.AreaName = AreaName;
			Model = model;
			if (null != model.ProductList && model.ProductList.Count > 0)
			{
				Pave(model.GapModel, model.ProductList, null);
			}
		}

		/// <summary>
		/// Loads the products' images (one a channel) and the pattern's mask, then puts them on the
		/// material; channels beyond the products are hidden.
		/// </summary>
		public void Pave(PavingTypeItemModel pattern, List<GoodsCommonItemModel> products, Action onPaved)
		{
			var images = new Texture2D[products.Count];
			Texture2D mask = null;
			int pending = products.Count + (null == pattern ? 0 : 1);
			Action loaded = () =>
			{
				if (--pending > 0)
				{
					return;
				}
				for (int i = 0; i < ShaderUtility.ChannelTextures.Length; ++i)
				{
					if (i < images.Length && null != images[i])
					{
						ShaderUtility.SetTexture(Material, ShaderUtility.ChannelTextures[i], images[i]);
					}
					ShaderUtility.SetFloat(Material, ShaderUtility.ChannelHides[i], i < images.Length ? 0 : 1);
				}
				if (null != mask)
				{
					ShaderUtility.SetMaskTexture(Material, mask);
				}
				Model.GapModel = pattern;
				Model.ProductList = products;
				if (null != onPaved)
				{
					onPaved();
				}
			};
			for (int i = 0; i < products.Count; ++i)
			{
				int index = i;
				products[i].GetImage(tex =>
				{
					images[index] = tex;
					loaded();
				});
			}
			if (null != pattern)
			{
				pattern.GetMask(tex =>
				{
					mask = tex;
					loaded();
				});
			}
		}

		public State Capture()
		{
			var state = new State
			{
				Textures = new Texture[ShaderUtility.ChannelTextures.Length],
				Hides = new float[ShaderUtility.ChannelHides.Length],
				Mask = Material.GetTexture("_MaskTex"),
				Offset = ShaderUtility.GetOffset(Material),
				Rotation = ShaderUtility.GetRotation(Material),
				GapWidth = ShaderUtility.GetGapWidth(Material),
				GapColor = ShaderUtility.GetGapColor(Material),
				Pattern = null == Model ? null : Model.GapModel,
				Products = null == Model ? null : Model.ProductList
			};
			for (int i = 0; i < state.Textures.Length; ++i)
			{
				state.Textures[i] = Material.GetTexture(ShaderUtility.ChannelTextures[i]);
				state.Hides[i] = Material.GetFloat(ShaderUtility.ChannelHides[i]);
			}
			return state;
		}

		public void SetState(State state)
		{
			for (int i = 0; i < state.Textures.Length; ++i)
			{
				ShaderUtility.SetTexture(Material, ShaderUtility.ChannelTextures[i], state.Textures[i]);
				ShaderUtility.SetFloat(Material, ShaderUtility.ChannelHides[i], state.Hides[i]);
			}
			ShaderUtility.SetMaskTexture(Material, state.Mask);
			ShaderUtility.SetOffset(Material, state.Offset);
			ShaderUtility.SetRotation(Material, state.Rotation);
			ShaderUtility.SetGapWidth(Material, state.GapWidth);
			ShaderUtility.SetGapColor(Material, state.GapColor);
			Model.GapModel = state.Pattern;
			Model.ProductList = state.Products;
		}

		/// <summary>
		/// Records the change from the given earlier state to the current one; no change, no command.
		/// </summary>
		public void Record(State before)
		{
			State after = Capture();
			if (!after.Differs(before))
			{
				return;
			}
			Singleton<UndoCommandManager>.Instance.RecordCommand(new Command(this, before, after));
		}

		public class State
		{
			public Texture[] Textures;
			public float[] Hides;
			public Texture Mask;
			public Vector2 Offset;
			public float Rotation;
			public float GapWidth;
			public Color GapColor;
			public PavingTypeItemModel Pattern;
			public List<GoodsCommonItemModel> Products;

			public bool Differs(State other)
			{
				for (int i = 0; i < Textures.Length; ++i)
				{
					if (Textures[i] != other.Textures[i] || Hides[i] != other.Hides[i])
					{
						return true;
					}
				}
				return Mask != other.Mask || Offset != other.Offset || Rotation != other.Rotation ||
				       GapWidth != other.GapWidth || GapColor != other.GapColor ||
				       Pattern != other.Pattern || Products != other.Products;
			}
		}

		private class Command : IUndoCommand
		{
			private readonly PavingAreaScheme _area;
			private readonly State _before;
			private readonly State _after;

			public Command(PavingAreaScheme area, State before, State after)
			{
				_area = area;
				_before = before;
				_after = after;
			}

			public void Excute()
			{
				_area.SetState(_after);
			}

			public void Undo()
			{
				_area.SetState(_before);
			}
		}
	}
}
