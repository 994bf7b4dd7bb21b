/*
 * Blends OverlayTex over the screen image through a material whose shader receives the texture and
 * BlendAmount. OverlayMode is used as the shader pass index. Without a supported shader or a
 * created material it falls back to a plain copy. OnBeforeFinalBlit runs before either blit.
 */
using UnityEngine;

namespace Norribex {
/// <summary>
/// shader, overlay图片的 蒙太奇屏幕效果
/// @ 上半脑 图片 - SimplePeircePhoto
/// </summary>
public abstract class ScreenOverlayer : ScreenEffectBase {

 public Texture OverlayTex;

[Range(0f, 1f)]
 public float BlendAmount = 1f;
 /// <summary>
 /// Passed straight to Graphics.Blit as the pass index, so it must name a pass the overlay shader
 /// has.
 /// </summary>
 public int   OverlayMode = 0;

[HideInInspector,SerializeField]
private Shader   _overlay_shader;
private Material _overlay_material;

public override bool CheckResources() {
	if (!_overlay_shader || !_overlay_shader.isSupported)
	{
		Develop.Log("Shader is not supported."+ _overlay_shader);
		return false;
	} else {
		_overlay_material          = new Material(_overlay_shader);
		_overlay_material.hideFlags = HideFlags.HideAndDontSave;
		return true;
	}
}

public override void CleanUp() {
	if (_overlay_material != null) {
		DestroyObject(_overlay_material);
		_overlay_material =  null;
	}
}

public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) {
	if (_overlay_shader == null || _overlay_material == null) {
		OnBeforeFinalBlit(destination, target);
		Graphics.Blit(source, destination);
		return;
	}

	_overlay_material.SetTexture("_OverlayTex", OverlayTex);
	_overlay_material.SetFloat("_BlendAmount", BlendAmount);
	OnBeforeFinalBlit(destination, target);
	Graphics.Blit(source, destination, _overlay_material, OverlayMode);
}
}
}
