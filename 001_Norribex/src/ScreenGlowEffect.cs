/*
 * Renders a bloom-style glow at quarter resolution. A downsample pass applies tint, intensity and
 * threshold, a separable Gaussian blur runs horizontally and then vertically through temporary
 * textures, and a composite pass mixes the blurred result back over the full-size source.
 * CheckResources builds four materials from one shared shader and CleanUp destroys them. When the
 * shader is missing or unsupported, DoScreenEffect falls back to a plain copy.
 */
using Object = UnityEngine.Object;
using UnityEngine;


namespace Norribex {
	public abstract class ScreenGlowEffect : ScreenEffectBase {
		[Range(0.0f, 1.0f)]
		public float GlowThreshold = 0.0f;
		[Range(0.0f, 10.0f)]
		public float GlowIntensity = 1.0f;
		/// <summary>
		/// CoreIntensity, BlurIntensity and OverflowValue are read only by the composite pass,
		/// where they are set as shader floats.
		/// </summary>
		[Range(0.0f, 10.0f)]
		public float CoreIntensity = 1.25f;
		[Range(0.0f, 10.0f)]
		public float BlurIntensity = 1.25f;
		[Range(0.0f, 10.0f)]
		public float OverflowValue = 0.0f;
		[Range(0.25f, 15.0f)]
		public float GaussBlurSize = 5.0f;

		public Color GlowTint = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		/// <summary>
		/// Init and CleanUp reset this to -100, below the 0.25 minimum of GaussBlurSize, and each
		/// DoScreenEffect sets it to GaussBlurSize.
		/// </summary>
		private float _gaussian_blur_size;

		[SerializeField, HideInInspector]
		private Shader _shared_shader;

		private Material _downsample_material;
		private Material _horizontal_blur_material;
		private Material _vertical_blur_material;
		private Material _composite_material;


		/// <summary>
		/// These handlers are declared without override, so they hide the base class handlers and
		/// reach them only through these explicit base calls.
		/// </summary>
		internal void OnEnable() {
			base.OnEnable();
		}

		internal void OnDisable() {
			base.OnDisable();
		}


		public override bool Init() {
			if (!base.Init()) return false;

			_gaussian_blur_size = -100.0f;
			return true;
		}

		/// <summary>
		/// Destroys the four DontSave materials by hand, since the scene does not free them, and
		/// puts the blur size back to its -100 reset value.
		/// </summary>
		public override void CleanUp() {
			if (_downsample_material) {
				DestroyImmediate(_downsample_material);
				_downsample_material = null;
			}

			if (_horizontal_blur_material) {
				DestroyImmediate(_horizontal_blur_material);
				_horizontal_blur_material = null;
			}

			if (_vertical_blur_material) {
				DestroyImmediate(_vertical_blur_material);
				_vertical_blur_material = null;
			}

			if (_composite_material) {
				DestroyImmediate(_composite_material);
				_composite_material = null;
			}

			_gaussian_blur_size = -100.0f;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		[JetBrains.Annotations.UsedImplicitly]
		public override bool CheckResources() {
			// Without a usable shader no materials are created and false is returned.
			if (!_shared_shader || !_shared_shader.isSupported) {
				Develop.Log("Shader is not supported." + _shared_shader);
				return false;
			}

			_downsample_material = new Material(_shared_shader) {
				hideFlags = HideFlags.DontSave
			};
			_horizontal_blur_material = new Material(_shared_shader) {
				hideFlags = HideFlags.DontSave
			};
			_vertical_blur_material = new Material(_shared_shader) {
				hideFlags = HideFlags.DontSave
			};
			_composite_material = new Material(_shared_shader) {
				hideFlags = HideFlags.DontSave
			};


			return true;
		}

		/// <summary>
		/// Same Gaussian density as the blur weights use: variance 5 and x = 2 give about 0.178 ×
		/// e^-0.4 ≈ 0.120.
		/// </summary>
		static private float _CalcGaussNormalDist(float x, float mean, float variance) {
			return (float)(1.0 / (System.Math.Sqrt(2.0 * System.Math.PI * variance)) * System.Math.Exp((double)(-(x - mean)*(x - mean)/ (2.0f * variance))));
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		[JetBrains.Annotations.UsedImplicitly]
		private int _SetupBlurValues(Material mateiral, Vector2 texel) {
			int num = 0;
			float total_sum = 0.0f;

			var sample_offsets = new Vector2[16];
			var sample_weights = new float[16];

			for(int i = -5; i <= 5; i += 2) {
				float w0 = _CalcGaussNormalDist(i + 0, 0.0f, GaussBlurSize);
				float w1 = _CalcGaussNormalDist(i + 1, 0.0f, GaussBlurSize);

				float w = w0 + w1;
				sample_offsets[num] = texel * (i + w1 / w);
				sample_weights[num] = w;

				total_sum += w;
				++num;
			}

			float inv_total_sum = 1.0f / total_sum;
			for (int i = 0; i < num; ++i) {
				sample_weights[i] *= inv_total_sum;
			}

			var sample_offset_values = new Vector4[8];
			for(int i=0; i<num; i+=2) {
				sample_offset_values[i / 2].x = sample_offsets[i].x;
				sample_offset_values[i / 2].y = sample_offsets[i].y;

				if (i + 1 < num) {
					sample_offset_values[i / 2].w = sample_offsets[i + 1].x;
					sample_offset_values[i / 2].z = sample_offsets[i + 1].y;
				}
			}

			var sample_weight_values = new Vector4[2];
			sample_weight_values[0] = new Vector4(sample_weights[0], sample_weights[1], sample_weights[2], sample_weights[3]);
			sample_weight_values[1] = new Vector4(sample_weights[4], sample_weights[5], 0.0f, 0.0f);

			mateiral.SetVector("_SampleOffsets0", sample_offset_values[0]);
			mateiral.SetVector("_SampleOffsets1", sample_offset_values[1]);
			mateiral.SetVector("_SampleOffsets2", sample_offset_values[2]);

			mateiral.SetVector("_SampleWeights0", sample_weight_values[0]);
			mateiral.SetVector("_SampleWeights1", sample_weight_values[1]);

			return num;
		}

		public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) {
			// The fallback still calls OnBeforeFinalBlit before writing destination, so the hook
			// runs whether or not glow is drawn.
			if (_shared_shader == null || !_shared_shader.isSupported) {
				OnBeforeFinalBlit(destination, target);
				Graphics.Blit(source, destination);
				return;
			}

			
			// Quarter-size buffers by integer division: 1280x720 becomes 320x180.
			int width = source.width / 4;
			int height = source.height / 4;


			// downsample pass
			var render_tex = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);

			// RGB holds tint times intensity and alpha holds GlowThreshold, packed into the
			// material color for pass 0.
			_downsample_material.color = new Color(
				GlowTint.r * GlowIntensity,
				GlowTint.g * GlowIntensity,
				GlowTint.b * GlowIntensity,
				GlowThreshold);

			Graphics.Blit(source, render_tex, _downsample_material, 0);


			// horizontal blur
			_gaussian_blur_size = GaussBlurSize;
			// The texel vector is one downsampled texel along one axis, so at width 320 each
			// offset unit is 1/320 in UV.
			_SetupBlurValues(_horizontal_blur_material, new Vector2(1.0f / width, 0.0f));


			// vertical blur
			_SetupBlurValues(_vertical_blur_material, new Vector2(0.0f, 1.0f / height));


			// horizontal blur pass
			var blur_tex = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
			// Ping-pong: the blurred copy replaces render_tex and the old temporary is released at
			// once, so at most two are held.
			Graphics.Blit(render_tex, blur_tex, _horizontal_blur_material, 1);

			RenderTexture.ReleaseTemporary(render_tex);

			render_tex = blur_tex;

			
			// vertical blur pass
			blur_tex = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
			Graphics.Blit(render_tex, blur_tex, _vertical_blur_material, 1);

			RenderTexture.ReleaseTemporary(render_tex);

			render_tex = blur_tex;


			// composition pass
			_composite_material.SetFloat("_CoreIntensity", CoreIntensity);
			// Composite parameters are set on every frame, so inspector changes apply without
			// rebuilding the material.
			_composite_material.SetFloat("_BlurIntensity", BlurIntensity);
			_composite_material.SetFloat("_OverflowValue", OverflowValue);
			// The blurred texture is bound as _Bloom and is released only after the final blit
			// below.
			_composite_material.SetTexture("_Bloom", render_tex);


			// The hook runs after all intermediate passes and just before destination is written.
			OnBeforeFinalBlit(destination, target);

			Graphics.Blit(source, destination, _composite_material, 2);

			RenderTexture.ReleaseTemporary(render_tex);
		}
	}
}
