/*
 * Drives ScreenRenderer through a camera's frame. Before culling, it applies the top active
 * layer's camera properties and the grab pass's cull mask to the main camera. Before rendering, it
 * sends the main camera into main_texture at the full viewport. After rendering, it hands the
 * image to the grab pass, restores the rect, runs the effect chain and restores the layer's camera
 * properties. Init creates the second camera, and a field-of-view change rebuilds it.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace Norribex {
/// <summary>
/// 游戏过程中的屏幕处理接口
/// </summary>
public class ScreenRendererRuntime : ScreenRenderer {

private Camera  _second_camera;
private Rect    _old_rect;

public ScreenRendererRuntime(Camera cam) : base(cam) {}

public override void Init() {

	base.Init();
	ReCreateSecondCamera();

	Debug.Assert(second_cam_obj != null);
	_second_camera       = second_cam_obj.GetComponent<Camera>();
	Debug.Assert(second_cam_obj != null);
}

public override void CleanUp(bool destroy_second_cam = true) {

	base.CleanUp(destroy_second_cam);
	_second_camera = null;
}

public override bool CanRender() {
	return render_buffer != null  &&  second_cam_obj != null;
}

public override void OnScreenResized() {

	base.OnScreenResized();

	if (_second_camera != null) {
		_second_camera.ResetAspect();
	}
}

public override void Update(uint update_frame_count) {

	base.Update(update_frame_count);

	if (_second_camera != null
	&&  Mathy.IsNotSame(_second_camera.fieldOfView, main_cam.fieldOfView)) {
		ReCreateSecondCamera();
		_second_camera = second_cam_obj.GetComponent<Camera>();
	}
}

public override void OnPreCull(ScreenEffectBase[] components, uint precull_frame_count) {

	base.OnPreCull(components, precull_frame_count);

	var layer = GetFirstActiveScreenEffectLayer(components);
	if (layer != null) {
		layer.ApplyCameraProperty(main_cam, main_cam, false);
	}

	SetGrabPassCullMask(main_cam);
}

public override void OnPreRender(ScreenEffectBase[] components, uint prerender_frame_count) {
	base.OnPreRender(components, prerender_frame_count);

	main_cam.targetTexture = main_texture;
	RenderTexture.active = main_texture;

	if (!is_unit_viewport) {
		_old_rect = main_cam.rect;
		main_cam.rect    = unit_viewport;
	}
}

public override void OnPostRender(ScreenEffectBase[] components, uint postrender_frame_count) {
	main_cam.targetTexture = null;

	Debug.Assert(second_cam_obj != null);
	Camera second_cam = second_cam_obj.GetComponent<Camera>();


	DoGrabPass(second_cam);

	if (!is_unit_viewport) {
		main_cam.rect = _old_rect;
	}

	// When the main camera fills the screen but another camera is current with a different rect,
	// that camera takes the main rect while the effects run and gets its own rect back afterwards.
	var need_fix_rect = is_unit_viewport &&
				 	   Camera.current != main_cam &&
					   Camera.current.rect != main_cam.rect;
	if (need_fix_rect) {
		_old_rect = Camera.current.rect;
		Camera.current.rect = main_cam.rect;
	}
	base.OnPostRender(components, postrender_frame_count);

	// 像素滤镜
	if (need_fix_rect) {
		Camera.current.rect = _old_rect;
	}

	var layer = GetFirstActiveScreenEffectLayer(components);
	if (layer != null) {
		layer.RestoreCameraProperty(main_cam);
	}
}

/// <summary>
/// The bottom layer's camera render is skipped when there is no grab pass or when its mask is -1,
/// which covers every layer.
/// </summary>
protected override bool SkipFirstLayer() {
	return grab_pass_component == null || grab_pass_component.CullingMask == -1;
}
}
}
