/*
 * Holds one string per server interface name, from check_update and token through house_scene,
 * room_scene and the panorama entries to the hotspot ones. The class declares no constructor or
 * methods, so each field stays null until something assigns it. Unlike the tryout and panorama
 * responses, it leaves isWriteToCache at its base-class value.
 */
namespace com.sytelor
{

	public class InterfacesResponseModel : ResponseModel
	{
		public string check_update;
		public string token;
		public string unbind;
		public string record_login;
		public string time;
		public string apply_official_xtryout;
		public string apply_xtryout;
		public string goods_class;
		public string goods_common;
		public string goods_favorite;
		public string add_goods_favorite;
		public string del_goods_favorite;
		public string xguest;
		public string add_xguest;
		public string xtryout;
		public string set_xtryout_status;
		public string record_scheme_share;
		public string area;
		public string faq;
		public string company_info;
		public string company_resource;
		public string company_resource_category;
		public string company_agency;
		public string company_panorama;
		public string smart_home_info;
		public string smart_home_category;
		public string smart_home_product;
		public string smart_home_video;
		public string official_info;
		public string official_resource_dir;
		public string paving_category;
		public string paving_type;
		public string product_type;
		public string house_type;
		public string style_type;
		public string room_type;
		public string house_scene;
		public string room_scene;
		public string store_info;
		public string user_resource;
		public string delete_guest;
		public string panorama;
		public string panorama_add;
		public string panorama_delete;
		public string panorama_unused;
		public string panorama_title;
		public string city;
		public string real_estate;
		public string seam;
		public string seam_category;
		public string analysis_product;
		public string analysis_scene;
		public string analysis_login;
		public string product_fitting;
		public string cases;
		public string soft_outfit;
		public string soft_outfit_category;
		public string ad_poster;
		public string hotspot;
		public string hotspot_add;
		public string hotspot_delete;
	}
}
