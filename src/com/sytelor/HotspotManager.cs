/*
 * Keeps a table from UI marker transforms to world-space points and, each frame while tracking is
 * on, projects every point through the main camera into the UI camera's space to place, show or
 * hide its marker. Markers enter the table from saved models or from a new placement at the
 * pointer, and are re-pointed after a drag. Placement and drag results are sent through
 * ModelInfo.OnHotspotAdd and reported back by a callback. A drag should call OnMoveStart before
 * OnMoveEnd, since that pair suspends and then restores per-frame repositioning.
 */
using System;
using Vectorform.Hysight;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Maps each on-screen marker to the 3D point it follows and repositions it every frame while
    /// tracking is enabled.
    /// </summary>
    public class HotspotManager : Singleton<HotspotManager>
    {
        private bool _isEditing = false;

        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }
            set
            {
                _isEditing = value;
                // Leaving edit mode forces tracking back on, even if OnMoveStart had suspended it;
                // entering edit mode leaves tracking as it was.
                if(false == _isEditing)
                {
                    _isEnabled = true;
                }
            }
        }

        /// <summary>
        /// Each marker transform appears at most once; the table is created in Awake.
        /// </summary>
        private Dictionary<Transform, Vector3> _dicts = null;

        private void Awake()
        {
            _dicts = new Dictionary<Transform, Vector3>();
        }

        /// <summary>
        /// While false, markers stay wherever they were last placed.
        /// </summary>
        private bool _isEnabled = true;
        private void Update()
        {
            if(_isEnabled)
                _Show();
        }

        public void AddToDict(HotspotItemModel model, Transform uiObj)
        {
            // A transform already present keeps its first point and later models for it are
            // ignored; float.Parse throws on a null or non-numeric coordinate, and nothing is
            // added then.
            if (!_dicts.ContainsKey(uiObj))
            {
                // Stored coordinates take a decimal point whatever the device's culture.
                float x = float.Parse(model.world_position_x, CultureInfo.InvariantCulture);
                float y = float.Parse(model.world_position_y, CultureInfo.InvariantCulture);
                float z = float.Parse(model.world_position_z, CultureInfo.InvariantCulture);
                _dicts.Add(uiObj, new Vector3(x, y, z));
            }
        }

        public void RemoveFromDict(Transform uiObj)
        {
            if(_dicts.ContainsKey(uiObj))
            {
                _dicts.Remove(uiObj);
            }
        }

        public void Clear()
        {
            _dicts.Clear();
        }

        public void Add(HotspotType hotspotType, Transform uiObj, Action<bool, HotspotItemModel> callback)
        {
            // Without a callback nothing happens, not even the table entry.
            if (null == callback)
                return;

            Vector3 targetWorldPosition = SpawnWorldPosition();
            // The marker starts following the new point at once, before the save result arrives,
            // and keeps it whatever that result is.
            if (!_dicts.ContainsKey(uiObj))
            {
                _dicts.Add(uiObj, targetWorldPosition);
            }

            HotspotItemModel dto = new HotspotItemModel(hotspotType, targetWorldPosition);
            ModelInfo.OnHotspotAdd(dto, (kvp) => 
            {
                // Key reports success: the caller then gets the item from the response, otherwise
                // an empty model.
                if(kvp.Key)
                {
                    callback(true, kvp.Value.item);
                }
                else
                {
                    callback(false, new HotspotItemModel());
                }
            });
        }

        public void OnMoveStart()
        {
            // Stops repositioning so a dragged marker is not snapped back to its stored point each
            // frame.
            _isEnabled = false;
        }

        public void OnMoveEnd(HotspotItemModel model, Transform uiObj, Action<bool, HotspotItemModel> callback)
        {
            if (null == callback)
                return;

            // The drop point comes from the pointer as in Add; a transform missing from the table
            // is not added, but the model still gets the new coordinates.
            Vector3 targetWorldPosition = SpawnWorldPosition();
            if (_dicts.ContainsKey(uiObj))
            {
                _dicts[uiObj] = targetWorldPosition;
            }

            // Written with a decimal point, matching the parse in AddToDict.
            model.world_position_x = targetWorldPosition.x.ToString(CultureInfo.InvariantCulture);
            model.world_position_y = targetWorldPosition.y.ToString(CultureInfo.InvariantCulture);
            model.world_position_z = targetWorldPosition.z.ToString(CultureInfo.InvariantCulture);          

            ModelInfo.OnHotspotAdd(model, (kvp) =>
            {
                if (kvp.Key)
                {
                    callback(true, kvp.Value.item);
                }
                else
                {
                    callback(false, new HotspotItemModel());
                }
            });

            // Tracking resumes right after the request is sent, without waiting for its result.
            _isEnabled = true;
        }


        public Vector3 SpawnWorldPosition()
        {
            // Takes the point 10 world units along the ray from the main camera through the
            // pointer; with the camera at the origin looking down +z, a centre click gives (0, 0,
            // 10).
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);            
            return ray.origin + (ray.direction * 10);
        }

        private void _Show()
        {
            if (_dicts.Count > 0)
            {
                foreach (var kvp in _dicts)
                {
                    // The main camera gives the point's screen pixels, the UI camera turns those
                    // back into its own space, and z is set to 0 so markers sit on the UI plane.
                    Vector3 screenPos = Camera.main.WorldToScreenPoint(kvp.Value);
                    Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
                    Transform uiObj = kvp.Key;
                    uiObj.position = new Vector3(worldPos.x, worldPos.y, 0);
                    uiObj.localScale = Vector3.one;
                    // Shown only when the angle between the view direction and the point is at
                    // most fieldOfView degrees: with a 60 degree field, a point 45 degrees off
                    // axis stays visible and one behind the camera, near 180, is hidden.
                    float angle = Vector3.Angle(Camera.main.transform.forward, kvp.Value - Camera.main.transform.position);
                    bool isActive = Mathf.Abs(angle) <= Camera.main.fieldOfView;
                    uiObj.gameObject.SetActive(isActive);
                }
            }
        }
    }
}
