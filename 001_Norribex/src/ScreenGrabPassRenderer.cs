/*
 * Splits a camera's frame into two passes around a grab step. Before culling, the main camera is
 * limited to a given layer mask. Before rendering, it is redirected into main_texture. After
 * rendering, that image is copied to sub_texture and published as the global _GrabTexture. The
 * second camera then draws the layers left out of the mask on top of main_texture without
 * clearing, and the result can be blitted to the screen. Most behaviour is gated on
 * _need_create_second_camera, and while it is false CanRender stays false.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace Norribex {

/// <summary>
/// 就算组合ScreenEffect的针对CameraFlag调制 和 ScreenEffect的像素滤镜效果
/// </summary>
public class ScreenGrabPassRenderer : ScreenRendererBase {

private bool   _need_create_second_camera;
/// <summary>
/// Layers of the original mask that the grab-pass mask does not cover; computed in OnPreCull and
/// drawn by the second camera in OnPostRender.
/// </summary>
private int    _rest_cull_mask;
private Camera _second_camera;
/// <summary>
/// Main camera rect saved in OnPreRender and restored in OnPostRender while the full unit viewport
/// is in use.
/// </summary>
private Rect   _old_rect;

public ScreenGrabPassRenderer(Camera target_cam, bool create_second_camera) : base(target_cam) {
	_need_create_second_camera = create_second_camera;
}

public override void Init() {
	base.Init();
	ReCreateSecondCamera();

	if (_need_create_second_camera && second_cam_obj != null) {
		_second_camera = second_cam_obj.GetComponent<Camera>();
	}
}

public override void CleanUp(bool destroy_second_cam) {
	base.CleanUp(destroy_second_cam);
	// Clearing the flag makes CanRender false, so the three camera hooks do nothing until Reset
	// sets it again.
	_need_create_second_camera = false;
}

public void Reset(Camera reset_cam, bool create_second_camera) {
	// Acts only for the camera this renderer was built for, and only after initialization; other
	// calls are ignored.
	if (reset_cam != main_cam || !is_renderer_initialized)
		return;
	_need_create_second_camera = create_second_camera;
	ReBuildRenderTexture();
}

public void Update() {

	base.OnUpdate();

	// A field-of-view mismatch rebuilds the second camera so both keep the same projection, and
	// the cached Camera is fetched again from the new object.
	if (_need_create_second_camera && _second_camera != null
	&&  Mathy.IsNotSame(_second_camera.fieldOfView, main_cam.fieldOfView)) {

		ReCreateSecondCamera();
		_second_camera = second_cam_obj.GetComponent<Camera>();
	}
}

/// 抓取屏幕已渲染产生的图像
public void SetGrabTexture(RenderTexture source) {
	// Without a sub texture there is nothing to copy into, so the call returns silently.
	if (sub_texture == null)
		return;
	Debug.Assert(main_texture != null);
	Debug.Assert(sub_texture  != null);

	// The old contents are discarded before the full-screen copy overwrites them.
	sub_texture.DiscardContents();
	Graphics.Blit(source, sub_texture);
	sub_texture.SetGlobalShaderProperty("_GrabTexture");
}

public virtual void OnPreCull(int culling_mask) {

	base.OnPreCull();
	if (!CanRender() || culling_mask == 0)
		return;


	// 应用ScreenCameraMask中控制的CullingMask
	// ScreenGrabPass的CullingMask用来控制哪部分需要像素滤镜, (!culling_mask层的物体通过新ScreenPath绘制到sub_texture)
	_rest_cull_mask = org_cull_mask & ~culling_mask;
	// For example, org 0b1011 with culling_mask 0b0011 gives rest 0b1000: the main camera draws
	// layers 0 and 1, and the second camera later draws layer 3.
	main_cam.cullingMask = culling_mask;
}

public virtual void OnPreRender(int culling_mask) {
	if (!CanRender() || culling_mask == 0)
		return;

	Debug.Assert(main_texture.depth != 0);

	// 因为GrabPass渲染需要主相机绘制完所有东西(实质是CullingMask中需要特别处理的物体)之后才能绘制, 故在ScreenPath中将RenderTexture缓存到main_texture中

	main_cam.targetTexture = main_texture;
	RenderTexture.active   = main_texture;
	src_buffer_index       = 0;

	// A camera covering only part of the screen is switched to the full rect so the whole texture
	// is filled.
	if (!is_unit_viewport) {
		_old_rect      = main_cam.rect;
		main_cam.rect  = unit_viewport;
	}
}

/// blit_final 最后是否立即绘制到主相机代表的屏幕画面上
public virtual void OnPostRender(int culling_mask, bool blit_final = true) {
	if (!CanRender() || culling_mask == 0)
		return;

	// 该项一定不为空, 否则main_cam渲染会有问题
	 main_cam.targetTexture = null;

	// 主相机已经渲染完部分物体到sub_texture, 剩下的软件渲染到main_texture上
	SetGrabTexture(main_texture);

	// 剩余的物体还要继续渲染
	if (_rest_cull_mask != 0) {
		// Remaining layers are drawn into the same colour and depth buffers with clearing
		// disabled, so they are depth-tested against the grabbed image and drawn over it.
		Debug.Assert(second_cam_obj != null);
		Debug.Assert(main_texture.depth != 0);

		var second_cam = second_cam_obj.GetComponent<Camera>();
		Debug.Assert(second_cam.clearFlags == main_cam.clearFlags);
		second_cam.clearFlags = CameraClearFlags.Nothing;
		second_cam.SetTargetBuffers(main_texture.colorBuffer, main_texture.depthBuffer);
		if (!is_unit_viewport)
			second_cam.rect = unit_viewport;
		second_cam.cullingMask = _rest_cull_mask;
		second_cam.Render();

		src_buffer_index = 0;
	}

	if(blit_final) {
		// A null destination sends main_texture to the screen.
		Graphics.Blit(main_texture, null);
	}

	if (!is_unit_viewport) {
		main_cam.rect = _old_rect;
	}
	// Restores the full original mask that OnPreCull narrowed.
	main_cam.cullingMask = org_cull_mask;
}

public override bool CanRender() {
	return _need_create_second_camera && main_texture != null;
}

public override void OnScreenResized() {

	base.OnScreenResized();

	if (second_cam_obj != null) {
		var second_cam = second_cam_obj.GetComponent<Camera>();
		second_cam.ResetAspect();
	}
}

protected override int GetDepthBufferBit() {

	return _need_create_second_camera ? base.GetDepthBufferBit() : 0;
}

protected override bool IsNeedRestoreRenderTexture() {

	return _need_create_second_camera;
}

protected override bool IsNeedRestoreCullMask() {

	return _need_create_second_camera;
}

protected override void CreateSecondCamera() {

	if(!_need_create_second_camera)
		return;
	base.CreateSecondCamera();
}

protected override void ReCreateSecondCamera() {

	if(!_need_create_second_camera)
		return;
	base.ReCreateSecondCamera();
}

/// <summary>
/// With a second camera, main_texture must exist and have depth before the base size checks apply;
/// without one, only sub_texture is needed, and it must match the camera's pixel size exactly.
/// </summary>
public override bool HaveToRebuildTexture() {
	if (_need_create_second_camera) {
		if (main_texture == null)
			return true;
		if (main_texture.depth == 0)
			return true;
		return base.HaveToRebuildTexture();
	} else {
		if (sub_texture == null)
			return true;
		return sub_texture.width != main_cam.pixelWidth
			|| sub_texture.height != main_cam.pixelHeight;
	}
}

protected override bool IsCreateMainTexture() {

	return _need_create_second_camera;
}
}
}
