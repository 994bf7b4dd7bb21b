/*
 * Scrolls two bump texture offsets on an object's material over time, in edit mode as well as in
 * play. A static dictionary maps each original shared material to one hidden instanced copy, so
 * objects sharing a material can share one instance. Materials whose name contains the instance
 * suffix are never recorded as originals.
 */
#region WaterAnimation
using UnityEngine;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Norribex
{
	[ExecuteInEditMode]
	public abstract class WaterAnimation : MonoBehaviour
	{
		public static readonly Dictionary<Material, Material> _replace_mat_dic = new Dictionary<Material, Material>();

		private Material _shared_material = null;

		public Vector2 BumpTexSpeed;
		public Vector2 Bump2TexSpeed;

		private float _elapse_time = 0.0f;
		private Vector2 BumpTexUV;
		private Vector2 Bump2TexUV;

		public static void ClearReplaceMatDic()
		{
			_replace_mat_dic.Clear();
		}

		internal void OnEnable()
		{
			if(renderer==null)
			{
				return;
			}

			if(renderer.sharedMaterial==null)
			{
                return;
			}

			// Skips a material that is already a copy, so only an original is recorded.
			if(renderer.sharedMaterial.name.Contains(" (Instance)"))
			{
				return;
			}

			_shared_material = renderer.sharedMaterial;
		}

		internal void OnDisable()
		{
			_ReleaseSharedMaterial();
		}

		internal void OnDestroy()
		{
			_ReleaseSharedMaterial();
		}

		private void _ReleaseSharedMaterial()
		{
			if(_shared_material)
			{
			    _replace_mat_dic.Remove(_shared_material);
			    _shared_material = null;
			}
		}

		private void _ReplaceMaterial()
		{
			if(renderer==null)
			{
				Debug.LogWarning("No renderer");
				return;
			}

			if(renderer.sharedMaterial==null)
			{
				Debug.LogWarning("No shared material");
				return;
			}

			if(renderer.sharedMaterial.name.Contains(" (Instance)"))
			{
				return;
			}
			
			_shared_material = renderer.sharedMaterial;
			
			Material instanced_mat = null;
			// Reuses a cached copy; otherwise creates a hidden copy, tags it with the name suffix
			// and caches it under the original.
			if(_shared_material && !_replace_mat_dic.TryGetValue(_shared_material, out instanced_mat))
			{
				instanced_mat = new Material(_shared_material)
				{
					hideFlags=HideFlags.HideAndDontSave
				};

				instanced_mat.name += " (Instance)";

				_replace_mat_dic.Add(_shared_material, instanced_mat);
			}

			if(instanced_mat!=null)
			{
				renderer.material = instanced_mat;
			}
		}

		internal void RestoreMaterial()
		{
			if(_shared_material==null)return;

			if(!_shared_material.name.Contains(" (Instance)"))
			{
				renderer.sharedMaterial = _shared_material;
				renderer.material = _shared_material;
			}
		}

		internal void Update()
		{
			DoFrame(Time.deltaTime);
		}

		internal void DoFrame(float delta_time)
		{
			_elapse_time += delta_time;

			Material mat = null;
			mat = renderer.material;

			if(mat==null)return;

			// Offsets grow linearly at a tenth of the speed per second: after 20 seconds, a speed
			// of (0.5, 0) gives offset (1, 0). A zero speed leaves that texture's offset
			// untouched.
			float flowtime = _elapse_time * 0.1f;
			if(BumpTexSpeed.x!=0||BumpTexSpeed.y!=0){
				BumpTexUV.x = flowtime * BumpTexSpeed.x;
				BumpTexUV.y = flowtime * BumpTexSpeed.y;
				mat.SetTextureOffset("_BumpTex", BumpTexUV);
			}

			if(Bump2TexSpeed.x!=0||Bump2TexSpeed.y!=0){
				Bump2TexUV.x = flowtime * Bump2TexSpeed.x;
				Bump2TexUV.y = flowtime * Bump2TexSpeed.y;
				mat.SetTextureOffset("_Bump2Tex", Bump2TexUV);
			}
		}
	}
}
#endregion
