/*
 * Applies a radial blur around a screen point. The source is optionally downsampled and then
 * blurred repeatedly with one shader pass through pooled temporary textures. A final pass combines
 * the result with the unblurred screen, a border colour and an optional line texture. The centre
 * follows CenterObject in viewport space when one is set and otherwise stays at the middle of the
 * screen. Supplying a StrengthTexture switches the pass indices from 1 and 3 to 2 and 4.
 */
using UnityEngine;

namespace Norribex {

// @  emugiri  径向模糊等 图片 - SimpleRadialBlur
//    clock      径向模糊等 图片 - SimpleRadialBlur
//    frenzy     径向模糊等 图片 - SimpleRadialBlur
//    spider     径向模糊等 图片 - SimpleRadialBlur

public abstract class ScreenRadialBlurEffect : ScreenEffectBase {


 public GameObject CenterObject;
[System.NonSerialized]
 public Vector2 CenterPostion = new Vector2(0.5f, 0.5f);

[Range(0f, 1f)]
 public float ShowIntensity = 1.0f;

[Range(0f, 8.0f)]
 public float DownSample = 2.0f;

[Range(0f, 8.0f)]
 public float BlurIterations = 2.0f;				// Blur iterations.

 public float BlurInentisy = 1.0f;

[Range(0f, 1f)]
 public float CenterRadius = 0.40f;

[Range(0f, 1f)]
 public float BandWidth = 0.1f;

 public Texture StrengthTexture;
 public float ShapeIndex;

 public Color BorderColor = new Color(0.0f, 0.0f, 1.0f, 0.2f);

 public Texture LineTexture;
 public float   LineIndex;
 public Color   LineColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

[Range(-1.0f, 1.0f)]
 public float LineMargin = 0.0f;


[HideInInspector,SerializeField]
private Shader _blur_shader;
private Material _blur_material;

public override bool Init() {
	if (!base.Init())
		return false;

	if (CenterObject == null) {
		CenterPostion.x = 0.5f;
		CenterPostion.y = 0.5f;
	}
	return true;
}

public override bool CheckResources() {

	if (!_blur_shader || !_blur_shader.isSupported) {

		Develop.Log("Shader is not supported."+_blur_shader);
		return false;
	} else {
		_blur_material = new Material(_blur_shader);
		_blur_material.hideFlags = HideFlags.HideAndDontSave;
		return true;
	}
}

public override void CleanUp() {

	if (_blur_material) {
		Object.DestroyImmediate(_blur_material);
		_blur_material = null;
	}
}

public void SnapCenterPosition(Camera camera, GameObject center_object) {
	var   sp =  camera.WorldToViewportPoint(center_object.transform.position);
	CenterPostion.x = sp.x;
	CenterPostion.y = sp.y;
	return;
}

public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) {
	if (_blur_shader  ==  null  ||  !_blur_shader.isSupported  ||  _blur_material == null) {
		OnBeforeFinalBlit(destination, target);
		Graphics.Blit(source, destination);
		return;
	}

	var downSample  = (int)DownSample;
	var renderType = source.format;
	// DownSample is truncated and used as a shift: 1024x768 with 2.0 gives 256x192, and values
	// below 1 keep full size.
	var width      = source.width >> downSample;
	var height     = source.height >> downSample;
	int blurType;
	int finalBlitType;

	if (StrengthTexture == null) {
		blurType = 1;
		finalBlitType = 3;
	} else {
		blurType = 2;
		finalBlitType = 4;
		_blur_material.SetTexture("_StrengthTex", StrengthTexture);
	}


	RenderTexture rt;
	// Any positive DownSample, even below 1, copies into a temporary; at 0 the source itself is
	// the first blur input and must not be released.
	if (DownSample > 0.0f) {
		rt = RenderTexture.GetTemporary(width, height, 0, renderType);
		rt.filterMode = FilterMode.Bilinear;
		Graphics.Blit(source, rt);
	} else {
		rt = source;
	}


	if (CenterObject != null)
		SnapCenterPosition(target, CenterObject);
	_blur_material.SetVector("_BlurCenter", new Vector4(CenterPostion.x, CenterPostion.y, CenterPostion.x - 0.5f, CenterPostion.y - 0.5f));
	// With BlurInentisy 1 and CenterRadius 0.4, the strength is 1/0.6 ≈ 1.67 and the second term ≈
	// 0.67.
	var radialBlurStrength = BlurInentisy / (1.0f - CenterRadius);
	// BandWidth 0.1 gives a reciprocal of 10 and an offset of -4; the Max keeps a zero BandWidth
	// from dividing by zero.
	var bandWidthRcp      = 1.0f/Mathf.Max(BandWidth, 0.000001f);
	_blur_material.SetVector("_BlurParameter", new Vector4(radialBlurStrength, CenterRadius * radialBlurStrength, bandWidthRcp, -CenterRadius * bandWidthRcp));
	_blur_material.SetVector("_ShapeParameter", _CalcIndexVector(ShapeIndex));



	// blur iterations - larger number means more blur
	for (int i = (int)BlurIterations; i > 0; i--) {
		// Each iteration blurs into a fresh temporary and releases the previous one unless it is
		// the source; zero iterations leave rt unchanged.
		RenderTexture rt2 = RenderTexture.GetTemporary(width, height, 0, renderType);
		rt2.filterMode = FilterMode.Bilinear;
		Graphics.Blit(rt, rt2, _blur_material, blurType);
		if (rt != source)
			RenderTexture.ReleaseTemporary(rt);
		rt = rt2;
	}

	_blur_material.SetTexture("_ScreenTex", source);
	_blur_material.SetFloat("_ShowIntensity", ShowIntensity);
	// Border and line alpha are scaled by ShowIntensity, so both fade with the effect.
	_blur_material.SetColor("_BorderColor", new Color(BorderColor.r, BorderColor.g, BorderColor.b, BorderColor.a * ShowIntensity));

	_blur_material.SetTexture("_LineTex", LineTexture);
	_blur_material.SetVector("_LineIndex", _CalcIndexVector(LineIndex));
	_blur_material.SetVector("_LineParameter", new Vector4(1.0f, -(CenterRadius + LineMargin), 0f, 0f));
	_blur_material.SetColor("_LineColor", new Color(LineColor.r, LineColor.g, LineColor.b, LineColor.a * ShowIntensity));

	OnBeforeFinalBlit(destination, target);
	Graphics.Blit(rt, destination, _blur_material, finalBlitType);

	// rt is the source only when nothing was downsampled or blurred; otherwise the last temporary
	// goes back to the pool here.
	if (rt != source)
		RenderTexture.ReleaseTemporary(rt);
}

/// <summary>
/// Maps a finite index onto an xyz weight triple that cycles every 3 units and sums to 1, blending
/// linearly from x to y to z and back; w stays 0. For example, 4.5 wraps to 1.5 and gives (0, 0.5,
/// 0.5), while -1 wraps to 2 and gives (0, 0, 1).
/// </summary>
private static Vector4 _CalcIndexVector(float index) {
	index    /= 3f;
	index    -= Mathf.Floor(index);
	index    *= 3;

	Vector4 vec;
	vec = new Vector4();
	if (index <= 1f) {

		vec.x = 1f - index;
		vec.y = index;
		vec.z = 0f;
	} else if (index <= 2f) {
		index    -= 1f;
		vec.x = 0f;
		vec.y = 1f-index;
		vec.z = index;
	} else if (index <= 3f) {
		index    -= 2f;
		vec.x = index;
		vec.y = 0f;
		vec.z = 1f-index;
	}

	return vec;
}
}
}
