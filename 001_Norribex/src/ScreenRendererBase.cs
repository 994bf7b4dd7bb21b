/*
 * Manages the offscreen render targets for one camera: a main texture with color and depth, a
 * color-only sub texture, and an optional hidden clone of the camera. The two color buffers form a
 * swap pair selected by src_buffer_index, and the depth buffer sits at DEPTH_BUFFER_INDEX. Init
 * records the active and camera render targets, which ReleaseRenderTexture later restores.
 * OnUpdate flags screen or viewport changes, and OnPreCull then resets the aspect and rebuilds the
 * textures. Virtual hooks let subclasses skip creating the main texture or restoring the targets
 * and the cull mask.
 */
using System.Diagnostics;
using Object = UnityEngine.Object;
using Debug = System.Diagnostics.Debug;
using UnityEngine;

namespace Norribex {
	public abstract class ScreenRendererBase {
		/// <summary>
		/// Slot of the depth buffer in render_buffer; slots 0 and 1 hold the swap color buffers.
		/// </summary>
		protected const int DEPTH_BUFFER_INDEX = 2;

		protected readonly Rect unit_viewport = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		protected readonly Camera main_cam;

		protected GameObject second_cam_obj;

		protected RenderTexture main_texture;
		protected RenderTexture sub_texture;


		protected int screen_width;
		protected int screen_height;
		protected Rect view_port;
		protected bool is_unit_viewport;

		protected int org_cull_mask;

		protected RenderTexture old_cam_rt;
		protected RenderTexture old_active_rt;
		protected int src_buffer_index;
		protected RenderBuffer[] render_buffer;

		/// <summary>
		/// Set by OnScreenResized and consumed by the next OnPreCull.
		/// </summary>
		protected bool reset_main_cam_apsect_ratio;
		protected bool is_renderer_initialized;


		protected ScreenRendererBase(Camera target_cam) {
			main_cam = target_cam;
		}

		public virtual void Init(){
			// The active target is read before ReBuildRenderTexture because CreateRenderTexture
			// copies its depth bits and format.
			old_active_rt = RenderTexture.active;
			old_cam_rt = main_cam.targetTexture;

			ReBuildRenderTexture();

			src_buffer_index = 0;

			Debug.Assert(main_cam != null, "Main camera is invalid!!");
			org_cull_mask = main_cam.cullingMask;

			is_renderer_initialized = true;
		}

		public void CleanUp() {
			CleanUp(true);
		}

		public virtual void CleanUp(bool destroy_second_cam) {
			// This guard makes repeated CleanUp calls a no-op until Init runs again.
			if (!is_renderer_initialized) return;

			// CleanUp(false) keeps the clone camera while still freeing the textures.
			if(destroy_second_cam)
				DestroySecondCamera();

			ReleaseRenderTexture();

			if (main_cam != null) {
				if(IsNeedRestoreCullMask())
					main_cam.cullingMask = org_cull_mask;
			}

			is_renderer_initialized = false;
		}

		protected virtual bool IsNeedRestoreRenderTexture() {
			return true;
		}

		protected virtual bool IsNeedRestoreCullMask() {
			return true;
		}

		protected virtual bool IsCreateMainTexture() {
			return true;
		}

		public virtual bool CanRender() {
			return false;
		}

		public virtual void OnScreenResized() {
			reset_main_cam_apsect_ratio = true;
		}

		public virtual RenderBuffer LastEffectColorBuffer() {
			// Without render_buffer, which is built only when this class creates main_texture,
			// both buffer getters fall back to main_texture.
			if (render_buffer == null)
				return main_texture.colorBuffer;

			return render_buffer[src_buffer_index];
		}

		public virtual RenderBuffer DepthBuffer() {
			if (render_buffer == null)
				return main_texture.depthBuffer;

			return render_buffer[DEPTH_BUFFER_INDEX];
		}

		public virtual void BlitLastEffect(RenderTexture destination) {
			// Index 0 means the last effect ended in main_texture; any other value means
			// sub_texture.
			RenderTexture src = (src_buffer_index == 0) ? main_texture : sub_texture;

			Graphics.Blit(src, destination);
		}

		protected virtual int GetDepthBufferBit() {
			// With no previously active target, 24-bit depth is used.
			return (old_active_rt != null) ? old_active_rt.depth : 24;
		}

		protected RenderTextureFormat GetColorBufferFormat() {
			return (old_active_rt != null) ? old_active_rt.format : RenderTextureFormat.Default;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		protected virtual bool CreateRenderTexture() {
			Debug.Assert(main_texture == null);
			Debug.Assert(sub_texture == null);

			if(main_cam == null) {
				Develop.LogWarning("Failed to create render texture. The width & height must be larger than 0");
				return false;
			}

			// Sizes are clamped to at least 1, so a camera reporting 0 pixels still gets a 1x1
			// texture.
			int width = System.Math.Max((int)main_cam.pixelWidth, 1);
			int height = System.Math.Max((int)main_cam.pixelHeight, 1);

			int depth = GetDepthBufferBit();
			var format = GetColorBufferFormat();

			bool create_main_texture = IsCreateMainTexture();
			if (create_main_texture) {
				main_texture = new RenderTexture(width, height, depth, format) {
					hideFlags = HideFlags.HideAndDontSave
				};
			}

			if (sub_texture == null) {
				// The sub texture has no depth buffer; depth always comes from main_texture.
				sub_texture = new RenderTexture(width, height, 0, format) {
					hideFlags = HideFlags.HideAndDontSave
				};					 
			}
										  
			if(create_main_texture) {
				Debug.Assert(render_buffer == null);

				render_buffer = new RenderBuffer[3];

				// src, dst swap buffer
				render_buffer[0] = main_texture.colorBuffer;
				render_buffer[1] = sub_texture.colorBuffer;

				// depth buffer
				render_buffer[2] = main_texture.depthBuffer;
			}

			// Screen size and viewport are recorded so OnUpdate can detect later changes.
			screen_width = Screen.width;
			screen_height = Screen.height;
			view_port = main_cam.rect;
			is_unit_viewport = (view_port == unit_viewport);
																			  
			return true;
		}

		protected virtual bool ReBuildRenderTexture() {
			if (main_texture == null) {
				if (!CreateRenderTexture()) {
					ReleaseRenderTexture();
					return false;
				}
			}

			// Existing textures are rebuilt only when their size no longer matches the camera's
			// pixel size.
			if (!HaveToRebuildTexture())
				return true;

			Debug.Assert(main_texture != null);

			ReleaseRenderTexture();

			if (!CreateRenderTexture()) { ReleaseRenderTexture(); return false; }

			return true;
		}

		protected virtual void ReleaseRenderTexture() {
			if (main_texture != null) {
				// Release frees the GPU memory and DestroyImmediate removes the object; nulling
				// the field lets CreateRenderTexture's asserts pass on the next build.
				main_texture.Release();

				Object.DestroyImmediate(main_texture);
				main_texture = null;
			}

			if (sub_texture != null) {
				sub_texture.Release();

				Object.DestroyImmediate(sub_texture);
				sub_texture = null;
			}

			render_buffer = null;

			// Puts back the camera target and active target captured in Init, unless a subclass
			// opts out.
			if(IsNeedRestoreRenderTexture()) {
				main_cam.targetTexture = old_cam_rt;
				RenderTexture.active = old_active_rt;
			}
		}

		protected virtual void ReCreateSecondCamera() {
			DestroySecondCamera();
			CreateSecondCamera();
		}

		protected virtual void CreateSecondCamera() {
			Debug.Assert(second_cam_obj == null);

			if(second_cam_obj != null) {
				Camera cam = second_cam_obj.GetComponent<Camera>();
				cam.CopyFrom(main_cam);

				return;
			}

			// The clone is disabled so Unity does not render it on its own, and it is hidden and
			// unsaved. It is parented under the main camera, where DestroySecondCamera finds it by
			// name.
			second_cam_obj = new GameObject("cloned_main_camera");
			second_cam_obj.AddComponent<Camera>();
			second_cam_obj.camera.enabled = false;
			second_cam_obj.hideFlags = HideFlags.HideAndDontSave;

			Camera c = second_cam_obj.GetComponent<Camera>();
			c.CopyFrom(main_cam);
			// CopyFrom also copies the main camera's target texture, so the clone's target is
			// cleared after the copy.
			c.targetTexture = null;		// should clear

			second_cam_obj.transform.parent = main_cam.gameObject.transform;
		}

		protected void DestroySecondCamera() {
			if (second_cam_obj == null) return;

			foreach (Transform t in main_cam.gameObject.transform) {
				if (t.gameObject.name != "cloned_main_camera") continue;
				Debug.Assert(t.gameObject == second_cam_obj);

				Camera c = second_cam_obj.GetComponent<Camera>();
				Debug.Assert(c != null);

				c.targetTexture = null;

				// Object.Destroy is deferred and cannot be used in edit mode, so outside play mode
				// the clone is detached and destroyed immediately.
				if (Application.isPlaying) {
					Object.Destroy(second_cam_obj);
				}
				else {
					second_cam_obj.transform.parent = null;
					Object.DestroyImmediate(second_cam_obj);
				}
				
				break;
			}

			// The reference is dropped even when no child with the clone's name was found.
			second_cam_obj = null;
		}


		protected void OnUpdate() {
			if (main_texture == null) return;

			bool reset_viewport = false;

			// A window change such as 1920x1080 to 1280x720 updates the stored size and forces a
			// viewport reset.
			if (screen_width != Screen.width || screen_height != Screen.height) {
				screen_width = Screen.width;
				screen_height = Screen.height;


				reset_viewport = true;
			}

			if (view_port != main_cam.rect)
				reset_viewport = true;

			// Only a flag is set here; the rebuild itself waits for the next OnPreCull.
			if (reset_viewport || HaveToRebuildTexture()) {
				OnScreenResized();
			}
		}

		protected void OnPreCull() {
			// The flag is cleared first, so one resize leads to a single aspect reset and rebuild.
			if (reset_main_cam_apsect_ratio) {
				reset_main_cam_apsect_ratio = false;

				main_cam.ResetAspect();
				ReBuildRenderTexture();
			}
		}


		public virtual bool HaveToRebuildTexture() {
			// Compares against the truncated camera pixel size and needs main_texture to exist, so
			// it is only valid after a successful create.
			return(main_texture.width != (int)main_cam.pixelWidth
				|| main_texture.height != (int)main_cam.pixelHeight);
		}

		public void Rebuild() {
			ReBuildRenderTexture();
		}
	}
}
