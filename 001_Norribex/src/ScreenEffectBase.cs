using UnityEngine;
using System.Diagnostics;
using System;
using System.Linq;
using Debug = System.Diagnostics.Debug;

namespace Norribex
{
	[Serializable]
	public abstract class ScreenEffectBase : MonoBehaviour 
	{
		/// <summary>
		/// −1 sets all bits, so by default every layer is included.
		/// </summary>
		public int CullingMask = -1;
		public float DepthMinValue = -1f;
		public float DepthMaxValue = 1f;

		/// <summary>
		/// The layers this effect actually renders after masks of higher-index enabled effects are
		/// removed; filled in by BuildNetCullMasks.
		/// </summary>
		[NonSerialized]public int NetCullingMask = -1;
        [RangeAttribute(-90f,90f)]public float FovOffset;
		private int _old_cull_mask;
		private float _old_fov;
		private bool _reset_projection_when_restore = false;

		[NonSerialized]public ScreenRenderer EffectRenderer;

		[NonSerialized]public bool EnabledFlag;

		/// <summary>
		/// Each of these counters is compared with the shared renderer's matching counter so that
		/// the shared renderer runs each callback once per frame even though every component gets
		/// it.
		/// </summary>
		private uint _update_frame_count;   // 이 컴포넌트에서 처음으로 Update() 가 등장하는 프레임 넘버
		private uint _precull_frame_count;
		private uint _prerender_frame_count;
		private uint _postrender_frame_count;

        Camera _target_cam;

		/// <summary>
		/// Looks only at the effects on the camera's own object.
		/// </summary>
		public static ScreenEffectBase GetFirstActiveScreenComponent(Camera target_cam)
		{
			GameObject go = target_cam.gameObject;
			if(go==null)return null;
			return ScreenRenderer.GetFirstActiveScreenEffectLayer(go.GetComponents<ScreenEffectBase>());
		}

		// Find existing or create screen renderer 
		private void _InitEffectRenderer()
		{
			if(_target_cam==null)return;

			if(EffectRenderer!=null)return;

			var layers = gameObject.GetComponents<ScreenEffectBase>();

            // Find component which already has renderer
            ScreenRenderer renderer=null;
            for(int i=0; i<layers.Length; i++)
            {
                renderer = layers[i].EffectRenderer;
                if(renderer!=null)
                {
                    break;
                }
            }


            if(renderer!=null)
            {
                EffectRenderer = renderer;
            }
            else
            {
                _CreateScreenRenderer();
                Debug.Assert(EffectRenderer!=null, "Invalid screen renderer!");

                for(int i=0; i<layers.Length; i++)
                {
                    layers[i].EffectRenderer = EffectRenderer;
                }
            }
		}

		protected void OnEnable()
		{
            _target_cam = camera;

            if(_target_cam==null)
			{
				// 조건 안맞으면 컴포넌트 자체 Disable
				enabled = false;
				
				// Screen 이펙트가 적용된 오브젝트가 잘못 셋팅된 경우
				Develop.LogError("Screen component requires a camera. Please check the object!!!");

				return;
			}
			
			// Init 은 개별적으로
			
			EnabledFlag = true;
			
			Init();
		}

		private void _ClearRenderer()
		{
			if(EffectRenderer==null)return;
			
			EffectRenderer.CleanUp ();
			EffectRenderer = null;

			var layers = gameObject.GetComponents<ScreenEffectBase>();
			for(int i=0; i<layers.Length; i++)
			{
				layers[i].EffectRenderer = null;
			}
		}

		protected void OnDisable()
		{
            // [NOTICE]
            //  현재 까지 Disable 되는 컴포넌트와 함께 리소스를 해제하는데,
            //  이후 Enable 되서 다시 자원을 필요로 할 때 리소스를 생성하기 때문에 매번 비용이 발생
            

            EnabledFlag = false;


			// Counts components already marked disabled, including this one since EnabledFlag was
			// just cleared; the shared renderer is freed only when all are disabled.
			var layers = gameObject.GetComponents<ScreenEffectBase>();

			int NotAvailableComponentsCount = 0;
			for(int i=0; i<layers.Length; i++)
			{
				if(layers[i].EnabledFlag == false)
					++NotAvailableComponentsCount;   // compare 에 의한 느려짐을 피해 ref count 로 하자
			}

			if(layers.Length > 0)
			{
				BuildNetCullMasks();
			}

			if(NotAvailableComponentsCount == layers.Length)
			{
				if(EffectRenderer!=null)
                {
                    // Cleared before freeing so the renderer holds no reference to a grab layer
                    // component.
                    EffectRenderer.ResetGrabPass(null);     // _grab_layer 래퍼런스 제거
					_ClearRenderer();
                }
			}
		}

		protected void OnDestroy()
		{
			CleanUp();	// Mat, shader 인스턴스 및 메모리 해제은 component 가 destroy 될 때 해줘도 충분

			var layers = gameObject.GetComponents<ScreenEffectBase>();
			// Only the last remaining effect frees the shared renderer; with other effects present
			// it stays.
			if(layers.Length==1)
			{
				if(EffectRenderer!=null)
				{
					_ClearRenderer();
				}
			}
		}

		// - Generates screen buffer....
		protected void Update()
		{
			if(EffectRenderer==null)return;

			_update_frame_count++;
            // Uses == rather than <= as in the render callbacks, so this skip only happens when
            // the counters match exactly.
            if(_update_frame_count == EffectRenderer.UpdateFrameCount)return;   // Shared Renderer 에 대한 Update 처리는 한 프레임당 한번

			EffectRenderer.Update(_update_frame_count);
		}
		
		protected void OnPreCull()
		{
            if(EffectRenderer==null)return;

			_precull_frame_count++;
            if(_precull_frame_count <= EffectRenderer.PreCullFrameCount)return;   // Shared Renderer 에 대한 OnPreCull 처리는 한 프레임당 한번
            	
			
			// 각각의 컴포넌트에 대해 같은 OnPreCull Callback 이 Frame 마다 호출됨!!!
			EffectRenderer.OnPreCull(gameObject.GetComponents<ScreenEffectBase>(), _precull_frame_count);
		}

		protected void OnPreRender()
		{
            if(EffectRenderer==null)return;
            _prerender_frame_count++;
            if(_prerender_frame_count <= EffectRenderer.PreRenderFrameCount)return;   // Shared Renderer 에 대한 OnPreRender 처리는 한 프레임당 한번
			EffectRenderer.OnPreRender(gameObject.GetComponents<ScreenEffectBase>(), _prerender_frame_count);
		}

        protected void OnPostRender()
        {
            if (EffectRenderer == null) return;
            _postrender_frame_count++;
            if (_postrender_frame_count <= EffectRenderer.PostRenderFrameCount) return;   // Shared Renderer 에 대한 OnPostRender 처리는 한 프레임당 한번

			var layers = gameObject.GetComponents<ScreenEffectBase>();
			EffectRenderer.OnPostRender(layers, _postrender_frame_count);
        }


		/// <summary>
		/// Keeps the bits of CullingMask not already in accumulated_cull_mask: CullingMask 0b0110
		/// with accumulated 0b0100 gives 0b0010.
		/// </summary>
		public int GetNetCullingMask(int accumulated_cull_mask)
		{
		    int	net_layer_mask = (CullingMask^accumulated_cull_mask) & CullingMask;
			return net_layer_mask;
		}

		public bool SetCullingMask(int mask_val)
		{
			// 다른 컴포넌트에 대해서 culling mask 변경의 영향을 주어야 하기 때문에 
			// 일단 성능 이슈에 대해서는 무시하고 frame 마다 build 한다.
			CullingMask = mask_val;
			BuildNetCullMasks();
			return true;
		}

		public bool SetCullingMask(string mask_string)
		{
			int	mask_index = LayerMask.NameToLayer(mask_string);

			// NameToLayer returns −1 for an unknown name; a valid layer index fits one bit of the
			// 32-bit mask.
			if(mask_index<0 || mask_index>31)
			{
				Develop.LogWarning("Screen effect: Please check mask name(" + mask_string + ") in Tags & Layers manager");
				return false;
			}

			SetCullingMask(1<<mask_index);

			return true;
			
		}

		/// <summary>
		/// Unknown names are skipped with a warning, and true is returned even if every name
		/// failed, which leaves a mask of 0.
		/// </summary>
		public bool SetCullingMask(string[] mask_strings)
		{
			int final_mask_val = 0;
			foreach(string mask_string in mask_strings)
			{
				int	mask_index = LayerMask.NameToLayer(mask_string);
				if(mask_index<0 || mask_index>31)
				{
					Develop.LogWarning("Screen effect: Please check mask name(" + mask_string + ") in Tags & Layers manager");
				}
				else
					final_mask_val |= 1<<mask_index;
			}

			SetCullingMask(final_mask_val);

			return true;
		}

        public void ApplyCameraProperty(Camera target, Camera main_cam, bool apply_only_cull_mask=false)
        {
            Debug.Assert(target != null);

			// The old values are saved here and put back by RestoreCameraProperty; the two calls
			// must come in pairs, since a second Apply overwrites what was saved.
			_old_cull_mask = target.cullingMask;
			target.cullingMask = NetCullingMask;

            if (apply_only_cull_mask)
            {
                return;
            }

			_old_fov = target.fieldOfView;

			if (Mathy.IsNotZero(FovOffset))
			{
				_reset_projection_when_restore = true;
				// Clamped to 1–179 degrees: a 60° camera with offset 150 is set to 179°.
				target.fieldOfView = Mathf.Clamp(target.fieldOfView + FovOffset, 1.0f, 179.0f);
				target.ResetProjectionMatrix();
			}

			// Depth Min/Max - http://kb2.adobe.com/cps/867/cpsid_86755/attachments/AE_CS5-_Using_Depth_Mattes.pdf

			if (Mathy.IsNotSame(DepthMinValue, -1.0f) || Mathy.IsNotSame(DepthMaxValue, 1.0f))
			{
				_reset_projection_when_restore = true;

				var proj = target.projectionMatrix;

				// E is 1/(far − near); with min −1 and max 1 these are the standard perspective
				// terms −(f+n)/(f−n) and −2fn/(f−n).
				float E = 1/(target.farClipPlane - target.nearClipPlane);
				// For Zrow
				float F = target.nearClipPlane * DepthMinValue - target.farClipPlane * DepthMaxValue;
				proj.m22 = F * E;

				// For Orow
				F = target.farClipPlane * target.nearClipPlane * (DepthMinValue - DepthMaxValue);
				proj.m23 = F * E;

				target.projectionMatrix = proj;
			}
			
        }

        public void RestoreCameraProperty(Camera target, bool apply_only_cull_mask=false)
        {
            Debug.Assert(target != null);

			target.cullingMask = _old_cull_mask;

            if (apply_only_cull_mask)
            {
                return;
            }

			target.fieldOfView = _old_fov;

			// ResetProjectionMatrix brings back the projection computed from fieldOfView, undoing
			// both the FOV change and the depth change.
			if (_reset_projection_when_restore)
			{
				_reset_projection_when_restore = false;
				target.ResetProjectionMatrix();
			}
        }

		// Renderer 의 스크린 버퍼를 다 그릴 때 EffectRenderer 에서 제대로 한 프레임당 
		// 이 Method 호출을 통제할 수 있는 방법이 없어서 public 으로 감추지 못했음 [Later]
        public virtual void Render(Camera target_cam, Camera main_cam, bool apply_only_cull_mask)
        {
            ApplyCameraProperty(target_cam, main_cam, apply_only_cull_mask);
            target_cam.Render();
            RestoreCameraProperty(target_cam, apply_only_cull_mask);
        }

		public virtual bool Init()
		{
			// GLSL not supported: http://answers.unity3d.com/questions/439830/glsl-shaders-are-possible-in-unity-38.html
			if(SystemInfo.supportsImageEffects==false
				|| SystemInfo.supportsRenderTextures==false)
			{
				Develop.LogWarning ("++ System doesn't support image effect or render texture ++");
				return false;
			}

			if(CheckResources()==false)
			{
				Develop.LogWarning ("++ Failed to check resources ++");
				return false;
			}

			_InitEffectRenderer();
			Debug.Assert(EffectRenderer!=null, "Init : invalid screen renderer!");
			// The counters start in step with the shared renderer, so this component doesn't
			// repeat a callback the renderer already ran this frame.
			_update_frame_count = EffectRenderer.UpdateFrameCount;
			_precull_frame_count = EffectRenderer.PreCullFrameCount;
			_prerender_frame_count = EffectRenderer.PreRenderFrameCount;
			_postrender_frame_count = EffectRenderer.PostRenderFrameCount;


			BuildNetCullMasks();

			return true;
		}

		// [WARN] - OnEnable 에서만 call 할것 (이미 활성화 상태면 맨 처음 Init() 상황이 아님)
	    public virtual bool CheckResources()
        {
            return false;
        }

		public virtual void CleanUp() {}
		
		public virtual void DoScreenEffect(RenderTexture src, RenderTexture dest, Camera target) {}

        protected void DestroyObject(UnityEngine.Object obj)
        {
			Destroy (obj);
        }

		// If destination is null, it writes to framebuffer(== Screen)
		protected void OnBeforeFinalBlit(RenderTexture destination, Camera target)
		{
			if (destination)
				destination.DiscardContents();
		}

		// componets 는 Source Component Array를 넘기고, cur_component 는 해당 Component 를 넘겨야 함
		static int _GetPrevAllNetMasks(ScreenEffectBase[] components, ScreenEffectBase cur_component)
		{
			int final_cull_mask = 0;
			
			if(components == null || components.Length == 0)
				return final_cull_mask;

            var num_components = components.Length;

			if(cur_component==null)
			{
				for(int i = num_components - 1; i >= 0 ; i--)
				{
					var layer = components[i];
					
					if(layer.EnabledFlag == false)
						continue;

					final_cull_mask |= layer.NetCullingMask;
				}
				return final_cull_mask;
			}
			
			int cur_index = components.ToList().FindIndex(layer=>object.ReferenceEquals(layer,cur_component));
			// A component missing from the array adds nothing, and 0 is returned.
			if(cur_index<0)return final_cull_mask;
			
            for (int i = num_components - 1; i > cur_index ; i--)
            {
                var layer = components[i];

                if (layer.EnabledFlag == false)
                    continue;

                final_cull_mask |= layer.NetCullingMask;
            }


            return final_cull_mask;
		}
		
		public int GetPrevAllNetMasks()
		{
			int final_cull_mask = 0;

			ScreenEffectBase[] layers = gameObject.GetComponents<ScreenEffectBase>();
			final_cull_mask |= _GetPrevAllNetMasks(layers, this);

			return final_cull_mask;
		}

		public void BuildNetCullMasks()
		{
			var layers = gameObject.GetComponents<ScreenEffectBase>();

			_BuildNetCullMask(layers, 0);
		}

		public void Rebuild()
		{
			BuildNetCullMasks();
			EffectRenderer.Rebuild();
		}

		/// <summary>
		/// Goes from the last component to the first; each enabled effect keeps only layers that no
		/// later enabled effect already renders, so no layer is drawn by two effects.
		/// </summary>
		void _BuildNetCullMask(ScreenEffectBase[] components, int prev_net_cull_mask)
		{
			Debug.Assert(_target_cam!=null);
			Debug.Assert(components!=null);

			// Net Culling Mask = Cull Mask - max_cull_mask
			bool passed_first_enabled_layer = false;	//	NetCullng;
			// 이전 컴포넌트에서 grab pass 를 요청하면, 여기다 저장해 둔다 - 나중에 calculate net cull 호출되야 grab 용도로 렌더하는 컴포넌트를 알수 있음....
			ScreenEffectBase grab_layer=null;

            var num_components = components.Length;
            for (int i = num_components - 1; i >= 0 ;i--)
            {
                ScreenEffectBase layer = components[i];

                if (layer.EnabledFlag == false)
                    continue;

                if (passed_first_enabled_layer==false)
                {
                    layer.NetCullingMask = layer.CullingMask;
                    // The last enabled effect also drops prev_net_cull_mask and becomes the grab
                    // layer; all callers here pass 0.
                    layer.NetCullingMask &= ~prev_net_cull_mask;    // prev_net_cull_mask 는 grabpass 를 할 때 외부 카메라의 관여부분에 대해서는 net 을 생각하지 않는다
                    grab_layer = layer;
                }
                else
                {
                    layer.NetCullingMask = layer.CullingMask;
                }

                // 높은 렌더 순위의 마스크를 빼준다 - 겹치는 부분을 뺴주기 때문
                // 본래의 mask 를 변경시켜버리면 backbuffer / framebuffer copy 가 필요하기 때문에 future render command queue 가
                // 필요하다.
                if (i < num_components - 1)
                {
                    for (int j = i + 1; j < num_components; j++)
                    {
                        ScreenEffectBase layer_hi = components[j];

                        if (layer_hi.EnabledFlag == false)
                            continue;

                        layer.NetCullingMask &= ~layer_hi.NetCullingMask;
                    }
                }


                passed_first_enabled_layer = true;
            }

            if (EffectRenderer != null)
            {
                // A null grab_layer means no effect is enabled, which turns the grab pass off.
                EffectRenderer.InitGrabPass(grab_layer);   // grab_layer 가 null 이면 grab pass 사용안함을 의미
            }
		}

		// TargetCam, Render Texture, View port, culling mask 를 가질 카메라를 생성
		void _CreateScreenRenderer()
		{
			Debug.Assert(_target_cam!=null);
			if (EffectRenderer!=null)
                _ClearRenderer();
			EffectRenderer = new ScreenRendererRuntime(_target_cam);
			EffectRenderer.Init();
		}
	}
}
