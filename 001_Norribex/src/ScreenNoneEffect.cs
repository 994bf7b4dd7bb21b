/*
 * Copies the source image to the destination through a material built from a hidden serialized
 * shader, or as a plain blit when that material is missing. CheckResources must succeed for the
 * material path, and CleanUp destroys the material.
 */
using UnityEngine;

namespace Norribex {
/// <summary>
/// 无Shader, 也就是只渲染画面的屏幕效果
/// </summary>
public abstract class ScreenNoneEffect : ScreenEffectBase {

[HideInInspector, SerializeField]
private Shader   _none_shader;
private Material _none_material;

public override bool CheckResources() {
	if (!_none_shader || !_none_shader.isSupported) {

		Develop.Log("Shader is not supported."+ _none_shader);
		return false;
	} else {
		// Each successful check builds a new material that is hidden and not saved.
		_none_material          = new Material(_none_shader);
		_none_material.hideFlags = HideFlags.HideAndDontSave;
		return true;
	}
}

public override void CleanUp() {
	if (_none_material) {
		Object.DestroyImmediate(_none_material);
		_none_material = null;
	}
}

public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) {

	if (_none_shader == null || _none_material == null) {
		OnBeforeFinalBlit(destination, target);
		Graphics.Blit(source, destination);
		return;
	}

	OnBeforeFinalBlit(destination, target);
	Graphics.Blit(source, destination, _none_material);
}
}
}
