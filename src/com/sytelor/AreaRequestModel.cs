/*
 * Requests areas either as a flat list or as a tree, with tree as the default, and parses the
 * reply into AreaItemModel entries whose children list nests sub-areas.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

namespace com.sytelor
{
	public class AreaItemModel : ItemModel
	{
		public string area_id;			//地区id
		public string area_parent_id;	//地区父id
		public string area_name;		//地区名称
		public List<AreaItemModel> children; //地区树
	}

	public class AreaRequestModel : RequestModel
	{
		public string structure;

		public AreaRequestModel() : this(StructureType.Tree)
		{
		}

		public AreaRequestModel(StructureType type) : base()
		{
			// Only Flat and Tree set structure; any other enum value leaves it null.
			switch(type)
			{
			case StructureType.Flat:
				structure = "flat";
				break;
			case StructureType.Tree:
				structure = "tree";
				break;
			}
		}
	}
	
	public class AreaResponseModel : ResponseModel
	{
		public List<AreaItemModel> list;
		
		public AreaResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			list = JsonMapper.ToObject<List<AreaItemModel>>(jsonText);
		}
	}
}
