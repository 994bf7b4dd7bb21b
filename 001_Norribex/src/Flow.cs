/*
 * Base for components that animate the per-slot materials of the object's renderer; several may
 * sit on one object. The first Flow keeps a snapshot of the original shared materials. Each enable
 * or disable runs _AlignEnable, which picks one owning Flow per slot, sets up its material and
 * calls OnEnableFlow. LateUpdate then calls UpdateFlow for each enabled slot that still holds a
 * material.
 */
#region Flow
using UnityEngine;
using JetBrains.Annotations;
using System;
using System.Diagnostics;
using Object = UnityEngine.Object;
using Debug = System.Diagnostics.Debug;

namespace Norribex
{
	public abstract class Flow : MonoBehaviour
	{
		[Serializable]
	    private struct MaterialBind
	    {
	        public bool Enabled;
	        [SerializeField]private Shader _shader;
	        [NonSerialized]public Material InstancedMaterial;

	        /// <summary>
	        /// Adopts the renderer's current material for the slot and destroys a previously held
	        /// material that differs from it. It then applies _shader when both exist; a null
	        /// _shader leaves the material's shader as it is.
	        /// </summary>
	        public void OnEnable([NotNull]Flow this_flow, [NotNull]Material[] materials, int material_index)
	        {
	            Renderer renderer = this_flow.renderer;
                Debug.Assert(renderer!=null);
	            
                Material slot_material = materials[material_index];
                if (InstancedMaterial != null && InstancedMaterial != slot_material)
                {
                    Object.DestroyImmediate(InstancedMaterial);
                }
                InstancedMaterial = slot_material;

                if (InstancedMaterial == null       // Any Cases??
                    || _shader == null)             // Same as original shader
	            {
	                return;
	            }

                InstancedMaterial.shader = _shader;
	        }
	        
	    }

	    #region PRIVATE DATA
#pragma warning disable CS0414 // The field 'Flow._is_game_playing' is assigned but its value is never used
	    private const bool _is_game_playing = true;
#pragma warning restore CS0414 // The field 'Flow._is_game_playing' is assigned but its value is never used

		/// <summary>
		/// Indexed by renderer material slot; _AlignEnable ignores an array whose length differs
		/// from the slot count.
		/// </summary>
		[HideInInspector][SerializeField]private MaterialBind[] _material_binds;
		private Material[] _shared_materials;

		[HideInInspector] public bool ActiveUpdate;	// Game 플레이 중에는 항상 true
		#endregion

		#region PROTECTED INTERFACE
		protected abstract void OnEnableFlow([NotNull]Material material);
		protected abstract void UpdateFlow([NotNull]Material material, float delta_time);
		#endregion

		#region PUBLIC INTERFACE
		/// <summary>
		/// Returns false for a null array or an out-of-range index.
		/// </summary>
		public bool IsMaterialUsed(int material_index)
		{
			return _material_binds!=null && material_index>=0 && material_index<_material_binds.Length && _material_binds [material_index].Enabled;
		}
		#endregion

		#region INTERNAL INTERFACE

		protected virtual void OnEnable()
		{
			if(renderer==null)return;
			// The snapshot is stored on the first Flow of the object, which _AlignEnable reads as
			// comps[0]. It is taken only while null, so it keeps the materials seen at the first
			// enable.
			var flow = gameObject.GetComponent<Flow>();

			if(flow._shared_materials==null)
			{
				flow._shared_materials = renderer.sharedMaterials;
			}

			_AlignEnable();
		}

		protected virtual void OnDisable()
		{
			_AlignEnable();
		}

		internal void OnDestroy()
		{
			if(_material_binds!=null)
			{
				for(int i=0; i<_material_binds.Length; i++)
				{
					if(_material_binds[i].InstancedMaterial!=null)
					{
						DestroyImmediate(_material_binds[i].InstancedMaterial);
						_material_binds[i].InstancedMaterial = null;
					}
				}
			}
		}

		private void _AlignEnable()
		{
			if(renderer==null)return;
			
			var comps = gameObject.GetComponents<Flow>();
			Debug.Assert(!comps.IsNullOrEmpty());

			var comp0 = comps[0];
			Debug.Assert(comp0!=null);
			if(comp0._shared_materials==null)return;

			int n_material = comp0._shared_materials.Length;
			Debug.Assert(renderer.sharedMaterials.Length==n_material);

			// Enabled된 Flow 가 하나도 없을때는 기본 Material 세팅으로...
			bool enabled_flow_found = false;

			Flow[] first_material_bind=new Flow[comp0._shared_materials.Length];
			// Walks the components from last to first and fills a slot only while it is empty, so
			// the last enabled Flow with that slot enabled owns it. E.g. with A, B and C enabled
			// and slot 0 on in A and C, C owns slot 0. A Flow with a mismatched bind array still
			// counts as enabled.
			for(int i=comps.Length-1;i>=0;i--)
			{
				var comp = comps[i];
				if(!comp.enabled)continue;
				enabled_flow_found = true;
				
				if(comp._material_binds==null || comp._material_binds.Length!=n_material)
				{
					continue;
				}
				
				for(int j=n_material-1;j>=0;j--)
				{
					if(first_material_bind[j]==null && comp._material_binds[j].Enabled)first_material_bind[j] = comp;
				}
			}

			// None of Flow is Enabled
			if(enabled_flow_found==false)
			{
				// With no enabled Flow, the snapshot of the original materials is put back.
				renderer.sharedMaterials = comp0._shared_materials;
			}
			else
			{
				for(int i=n_material-1;i>=0;i--)
				{
					if(first_material_bind[i]==null)
					{
						// Any case?
						renderer.materials[i].shader = comp0._shared_materials[i].shader;
					}
					else
					{
						first_material_bind[i]._material_binds[i].OnEnable(this, renderer.materials, i);
						first_material_bind[i].OnEnableFlow(first_material_bind[i]._material_binds[i].InstancedMaterial);
						Material owned_material = first_material_bind[i]._material_binds[i].InstancedMaterial;
						// Other Flows holding the owner's material drop their reference, so only
						// the owner updates it in LateUpdate and destroys it in OnDestroy.
						foreach(var comp in comps)
						{
							if(comp!=first_material_bind[i] && comp._material_binds!=null && comp._material_binds.Length==n_material
								&& comp._material_binds[i].InstancedMaterial==owned_material)
								comp._material_binds[i].InstancedMaterial = null;
						}
					}
				}
			}
		}

		internal void LateUpdate()
		{
			if(_material_binds==null)return;
			// With ActiveUpdate off, subclasses still run but see zero elapsed time.
			float delta_time = ActiveUpdate ? Time.deltaTime : 0.0f;
			for (int i = 0; i < _material_binds.Length; i++)
			{
				if(_material_binds[i].Enabled && _material_binds[i].InstancedMaterial)
				    UpdateFlow(_material_binds[i].InstancedMaterial, delta_time);
			}
		}
		#endregion
	}
}
#endregion
