/*
 * Runs screen effects as a ping-pong chain between main_texture and sub_texture, with
 * src_buffer_index marking which of the two holds the current image. Enabled components are
 * collected in array order and processed from last to first. Each one may render through the
 * second camera and then filters the current image into the other texture; the first component
 * writes to the screen on the final step. An IScreenGrabPass found on the first component's
 * object, or on the main camera's object, can narrow culling masks and receive the rendered image.
 * Init must run before use, and CleanUp drops the working list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Debug = System.Diagnostics.Debug;

namespace Norribex {
/// <summary>
/// 屏幕处理接口
/// </summary>
public class ScreenRenderer : ScreenRendererBase {

/// <summary>
/// Last frame numbers handed to Update and the three camera hooks.
/// </summary>
public uint UpdateFrameCount;
public uint PreCullFrameCount;
public uint PreRenderFrameCount;
public uint PostRenderFrameCount;

/// 当前活动的特效组件
private List<ScreenEffectBase> _active_components;

/// 某些组件内可能实现了ScreenGrabPass, 如果true,
/// 则grab_pass_component实例指向该组件对象
protected IScreenGrabPass  grab_pass_component;


public static IScreenGrabPass FindGrabPass([NotNull] GameObject entity) {
	// Returns the first MonoBehaviour on the object that implements IScreenGrabPass, or null if
	// none does.
	return entity.GetComponents<MonoBehaviour>().OfType<IScreenGrabPass>().FirstOrDefault();
}


public ScreenRenderer(Camera cam) : base(cam) {}

public override void Init() {
	UpdateFrameCount =
	PreCullFrameCount =
	PreRenderFrameCount =
	PostRenderFrameCount = 0;
	// Working list that is cleared and refilled on each DoScreenEffect call.
	_active_components = new List<ScreenEffectBase>();
	base.Init();
}

public override void CleanUp(bool destroy_second_cam = true) {
	_active_components.Clear();
	// After this, DoScreenEffect cannot run until Init creates the list again.
	_active_components   = null;

	grab_pass_component = null;
	base.CleanUp(destroy_second_cam);
}

public virtual void Update(uint update_frame_count) {
	UpdateFrameCount = update_frame_count;
	OnUpdate();
}

public virtual void OnPreCull(ScreenEffectBase[] components, uint precull_frame_count) {
	PreCullFrameCount        = precull_frame_count;
	main_cam.targetTexture = null;

	base.OnPreCull();
}

public virtual void OnPreRender(ScreenEffectBase[] components, uint prerender_frame_count) {
	PreRenderFrameCount      = prerender_frame_count;

	src_buffer_index        = 0;
}

public virtual void OnPostRender(ScreenEffectBase[] components, uint postrender_frame_count) {
	PostRenderFrameCount     = postrender_frame_count;
	// Without the second camera or the render buffers, this hook only records the frame count.
	if (second_cam_obj == null || render_buffer == null)
		return;

	Debug.Assert(second_cam_obj != null);
	Camera second_cam = second_cam_obj.GetComponent<Camera>();

	// 进行像素滤镜
	DoScreenEffect(components, second_cam, true, false);

	// The effect chain leaves the second camera's clear flags at Nothing; copying them back from
	// the main camera resets them.
	RestoreClearFlag(second_cam);
}

public virtual Camera GetFirstRenderingCamera() {
	return main_cam;
}

/// 执行过滤器 (生效的) 中优先级最高的那个(优先级最高的在最上层, 这里使用Layer名)
public static ScreenEffectBase GetFirstActiveScreenEffectLayer(ScreenEffectBase[] components) {
	int cnt = components.Length;
	// Scans from the end, so the last enabled entry in the array wins; returns null if none is
	// enabled.
	for(int i = cnt-1 ; i >= 0 ; i--) {
		var layer = components[i];

		if(!layer.EnabledFlag)
			continue;
		return layer;
	}
	return null;
}

protected override bool CreateRenderTexture() {
	if (!base.CreateRenderTexture())
		return false;

	Debug.Assert(main_texture != null);
	Debug.Assert(sub_texture  != null);

	return true;
}

protected override void ReleaseRenderTexture() {

	base.ReleaseRenderTexture();
	// render_buffer is cleared along with the textures, which OnPostRender treats as nothing to
	// render.
	render_buffer = null;
}

/// 判定是否忽略没有使用grab_pass 的层
protected virtual bool SkipFirstLayer() {
	return false;
}

private void _CleanUpGrabPass() {
	if (grab_pass_component != null) {
		grab_pass_component.CleanUp();
		grab_pass_component   = null;
	}
}

public bool InitGrabPass(ScreenEffectBase first_component) {
	Debug.Assert(main_cam != null, "Invalid main camera!");
	Debug.Assert(main_cam.gameObject != null, "Invalid main camera object!");

	// Without a first component, the main camera's object is searched instead.
	var component_object = first_component == null ? main_cam.gameObject : first_component.gameObject;
	if (component_object == null) {
		_CleanUpGrabPass();
		return false;
	}


	// Each failure below also cleans up and forgets any previously active grab pass, so
	// HasGrabPass is false afterwards.
	var grab_pass_ref = FindGrabPass(component_object);
	if (grab_pass_ref == null) {
		_CleanUpGrabPass();
		return false;
	}

	// 如果某个IScreenGrabPass组件获得维权, 它实现的OnPreCull/OnPreRender/OnPostRender函数将会被调用到
	// 调用顺序是在后处理效果之前
	// 它实现所需的CullingMask, Texture的获取方法, 允许传入更多参数定义它的

	if (!grab_pass_ref.BuildRenderer(first_component)) {
		_CleanUpGrabPass();
		return false;
	}

	grab_pass_component = grab_pass_ref;
	return true;
}

public void ResetGrabPass(ScreenEffectBase first_component) {
	// Only rebuilds a grab pass that already exists; when none is active, nothing is created.
	if (HasGrabPass()) {
		// ResetRoleBehavior行为中像素滤镜效果未Reset, 故这里调用一次
		InitGrabPass(first_component);
	}
}

public bool HasGrabPass() {
	return grab_pass_component != null;
}

protected void SetGrabPassCullMask(Camera target) {
	if (!HasGrabPass())
		return;
	grab_pass_component.ApplyGrabPassCullMask(target);
}

protected void RestoreClearFlag(Camera second_cam) {
	second_cam.clearFlags = main_cam.clearFlags;
}

// ,即Screen Path是否渲染屏幕帧, 默认不绘制
protected void DoGrabPass(Camera second_cam, bool do_render = false) {
	if (!HasGrabPass() || main_texture == null)
		return;

	// When asked, the second camera first draws the grab pass's layers into main_texture; in
	// either case main_texture is handed to the grab pass afterwards.
	if (do_render) {
		second_cam.SetTargetBuffers(main_texture.colorBuffer, main_texture.depthBuffer);
		if (!is_unit_viewport)
			second_cam.rect    = unit_viewport;
		SetGrabPassCullMask(second_cam);
		second_cam.Render();
	}



	grab_pass_component.SetGrabTexture(main_texture);
	// Later renders by the second camera then draw over the existing content instead of clearing
	// it.
	second_cam.clearFlags = CameraClearFlags.Nothing;
}

/// 后处理屏幕效果
protected void DoScreenEffect(ScreenEffectBase[] components, Camera second_cam,
							  bool is_final_step, bool apply_only_cull_mask) {
	if (components == null || components.Length == 0 || !CanRender())
		return;

	Debug.Assert(second_cam != null);
	// The target is set per layer through SetTargetBuffers, so no target texture may be attached
	// here.
	Debug.Assert(second_cam.targetTexture == null);

	_active_components.Clear();

	{
		var cnt = components.Length;
		for (var i = 0; i < cnt; i++) {
			var component = components[i];
			if (component == null || !component.EnabledFlag)
				continue;
			_active_components.Add(component);
		}
	}

	// 最后一个layer(最低优先级)
	var first_layer_index = _active_components.Count - 1;

	// 忽略第一个Layer
	var skip_first_layer = SkipFirstLayer();

	// components must be ordered by priority.
	for (int index = first_layer_index; index >= 0; index--) {
		// With three active components and src_buffer_index starting at 0, index 2 goes from
		// main_texture to sub_texture and index 1 from sub_texture back to main_texture. Index 0
		// goes from main_texture to the screen when is_final_step is set, and to sub_texture
		// otherwise.
		var component = _active_components[index];


		Debug.Assert(component != null);
		Debug.Assert(component.EnabledFlag);

		// skip first layer component.
		if (index != first_layer_index || !skip_first_layer) {
			// The second camera draws into the texture holding the current image, with
			// render_buffer[2] as depth; a skipped first layer loses only this render and still
			// gets its filter below.
			second_cam.SetTargetBuffers(render_buffer[src_buffer_index], render_buffer[2]);

			if (!is_unit_viewport)
				second_cam.rect = unit_viewport;

			component.Render(second_cam, main_cam, apply_only_cull_mask);
		}

		RenderTexture src, dest;

		// 第一回渲染的Src在main_texture, soured_capture则是向这里复制
		if (src_buffer_index == 0) {
			src       = main_texture;
			dest      = sub_texture;
		} else {
			src       = sub_texture;
			dest      = main_texture;
		}

		if (index == 0 && is_final_step) {
			dest      = null;
		}

		// 滤镜改不了src, 可以改dest
		component.DoScreenEffect(src, dest, main_cam);


		// foot --> tail
		src_buffer_index = (src_buffer_index + 1) % 2;

		// Later layers then render over the image instead of clearing it.
		second_cam.clearFlags = CameraClearFlags.Nothing;
	}
}
}
}
