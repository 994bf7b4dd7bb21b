/*
 * Lets a camera route the layers in CullingMask through a separate grab-pass renderer. Enabling or
 * disabling the component calls ApplyCullingMask. That hands mask building to the camera's first
 * active ScreenEffectBase if there is one, or else builds a grab-pass-only renderer directly.
 * BuildRenderer creates or resets the ScreenGrabPassRenderer, and the Unity update and camera
 * callbacks forward to it while it exists.
 */
using System.Diagnostics;
using Object = UnityEngine.Object;
using Debug = System.Diagnostics.Debug;
using UnityEngine;

namespace Norribex {
	public abstract class ScreenGrabPass : MonoBehaviour, IScreenGrabPass {
		public int CullingMask;

		/// <summary>
		/// True when BuildRenderer was called without a screen effect component.
		/// </summary>
		private bool _use_grab_pass_only;
		/// <summary>
		/// Set before ApplyCullingMask in OnEnable and OnDisable so that BuildRenderer sees the new
		/// state.
		/// </summary>
		private bool _enable_flag;
		private Camera _target_cam;

		private ScreenGrabPassRenderer _grab_pass_renderer;

		#region (proto: IScreenGrabPass)
		int IScreenGrabPass.CullingMask { get { return CullingMask; } }
		MonoBehaviour IScreenGrabPass.ComponentObject { get { return this; } }
		#endregion

		#region Unity event
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		internal void OnEnable() {
			_enable_flag = true;
			ApplyCullingMask();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		internal void OnDisable() {
			_enable_flag = false;
			ApplyCullingMask();
		}


		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		internal void Update() {
			if (_grab_pass_renderer != null)
				_grab_pass_renderer.Update();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		internal void OnPreCull() {
			if(_grab_pass_renderer != null)
				_grab_pass_renderer.OnPreCull(CullingMask);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		internal void OnPreRender() {
			if(_grab_pass_renderer != null)
				_grab_pass_renderer.OnPreRender(CullingMask);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		internal void OnPostRender() {
			if(_grab_pass_renderer != null)
				_grab_pass_renderer.OnPostRender(CullingMask, true);
		}
		#endregion

		#region API
		public void ApplyCullingMask() {
			// Without a camera on the object the component disables itself and stops.
			if (camera == null) {
				enabled = false;
				Develop.LogError("Grab pass component requires a camera. Please check the object!!!");
				return;
			}

			// When a screen effect is active on the same camera, mask building goes through that
			// component instead.
			var first_component = ScreenEffectBase.GetFirstActiveScreenComponent(camera);
			if (first_component != null) {
				first_component.BuildNetCullMasks();
				return;
			}

			BuildRenderer(null);
		}

		public bool BuildRenderer(ScreenEffectBase first_component) {
			_target_cam = camera;
			_use_grab_pass_only = first_component == null;

			// A zero mask or a disabled component tears down any existing renderer and reports
			// false.
			if (CullingMask == 0 || !_enable_flag) {
				CleanUp();	// no culling mask... resource must be cleaned

				return false;
			}

			if(first_component != null) {
				// Clears this pass's layers from the effect's net mask: NetCullingMask 0b1111 with
				// CullingMask 0b0100 leaves 0b1011.
				first_component.NetCullingMask &= ~CullingMask;
			}

			_CreateScreenRenderer();

			return true;
		}

		public void ApplyGrabPassCullMask(Camera target) {
			target.cullingMask = CullingMask;
		}

		public void SetGrabTexture(RenderTexture source) {
			// These asserts come from System.Diagnostics.Debug and are compiled only in DEBUG
			// builds; in other builds a null renderer throws at the call below.
			Debug.Assert(CullingMask != 0);
			Debug.Assert(_grab_pass_renderer != null, "Invalid grab pass renderer!");

			_grab_pass_renderer.SetGrabTexture(source);
		}

		public bool IsGrabPassOnly() {
			// True only in grab-pass-only mode and only while a renderer exists.
			return _use_grab_pass_only && _grab_pass_renderer != null;
		}
		#endregion

		#region ScreenGrabPassRenderer
		private void _ClearRenderer() {
			if (_grab_pass_renderer != null) {
				_grab_pass_renderer.CleanUp();
				_grab_pass_renderer = null;
			}
		}

		public void CleanUp() {
			_use_grab_pass_only = false;
			_ClearRenderer();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		private void _CreateScreenRenderer() {
			Debug.Assert(_target_cam != null);
			Debug.Assert(CullingMask != 0);

			// An existing renderer is reset with the current camera and mode rather than built
			// again.
			if (_grab_pass_renderer != null) {
				_grab_pass_renderer.Reset(_target_cam, _use_grab_pass_only);
				return;
			}

			Debug.Assert(_target_cam != null);
			Debug.Assert(CullingMask != 0);

			_grab_pass_renderer = new ScreenGrabPassRenderer(_target_cam, _use_grab_pass_only);
			_grab_pass_renderer.Init();
		}
		#endregion
	}
}
