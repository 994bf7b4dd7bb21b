/*
 * Renders a combined glow and depth-of-field post effect at quarter resolution. Init checks for
 * depth texture support, CheckResources builds four materials from one shared shader, and Render
 * switches the camera to depth-texture mode around the base class render so the shader can read
 * depth. DoScreenEffect downsamples the source through one of three shader passes, blurs the
 * result horizontally and then vertically through a chain of temporary textures, and composites it
 * over the full-size source. CleanUp destroys the materials that CheckResources created.
 */
using Object = UnityEngine.Object;
using UnityEngine;

namespace Norribex {
	public abstract class ScreenGlowDofEffect : ScreenEffectBase {
		public bool GlowEffect = true;
		[Range(0.0f, 1.0f)]
		public float GlowThreshold = 0.0f;
		[Range(0.0f, 10.0f)]
		public float GlowIntensity = 1.0f;
		[Range(0.25f, 15.0f)]
		public float GaussBlurSize = 5.0f;
		/// <summary>
		/// Only rgb is used here: DoScreenEffect scales it by GlowIntensity and puts GlowThreshold
		/// in the alpha slot instead of this alpha.
		/// </summary>
		public Color GlowTint = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		public bool DofEffect = true;
		public bool VisualizeFocus = false;
		/// <summary>
		/// DofDistance and DofRange use the same units as the camera clip planes; _SetupDofValues
		/// rescales them to fractions of the near-to-far span.
		/// </summary>
		public float DofDistance = 10.0f;
		public float DofRange = 5.0f;
		[Range(0.0f, 1.0f)]
		public float DofNearBlur = 0.0f;
		[Range(0.0f, 1.0f)]
		public float DofFarBlur = 1.0f;
		public float DofExp = 1.0f;


		[SerializeField, HideInInspector]
		private Shader _shared_shader;

		private Material _downsample_material;
		private Material _horizontal_blur_material;
		private Material _vertical_blur_material;
		private Material _composite_material;

		public override bool Init() {
			if(!base.Init())
				return false;

			// Depth of field needs the camera depth texture, so without a depth render texture
			// format the component disables itself and reports failure.
			if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth)) {
				Develop.LogWarning("++ System doesn't support depth texture in dof & glow ++");
				enabled = false;
				return false;
			}

			return true;
		}

		/// <summary>
		/// The materials carry HideFlags.DontSave, so they are not cleaned up with the scene and
		/// must be destroyed here; nulling the fields lets a second CleanUp skip them.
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
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		[JetBrains.Annotations.UsedImplicitly]
		public override bool CheckResources() {
			if (!_shared_shader || !_shared_shader.isSupported) {
				Develop.Log("Shader is not supported." + _shared_shader);
				return false;
			}

			// Separate materials on one shader each keep their own property values, so the
			// horizontal and vertical blur settings do not overwrite each other.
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
		/// Gaussian density at x, with the third argument used as variance; callers pass
		/// GaussBlurSize there. With variance 5, x = 0 gives about 0.178 and x = -1 about 0.161.
		/// </summary>
		static private float _CalcGaussNormalDist(float x, float mean, float variance) {
			return (float)(
				1.0 / (System.Math.Sqrt(2.0 * System.Math.PI * variance))
				* System.Math.Exp((double)(-(x - mean) * (x - mean) / (2.0f * variance))));
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		[JetBrains.Annotations.UsedImplicitly]
		private int _SetupBlurValues(Material mateiral, Vector2 texel) {
			int num = 0;
			float total_sum = 0.0f;

			var sample_offsets = new Vector2[16];
			var sample_weights = new float[16];

			for(int i=-5; i<=5; i+=2) {
				float w0 = _CalcGaussNormalDist(i + 0, 0.0f, GaussBlurSize);
				float w1 = _CalcGaussNormalDist(i + 1, 0.0f, GaussBlurSize);

				float w = w0 + w1;
				// The tap sits inside the pair, pulled toward the heavier texel, so one filtered
				// fetch yields their weighted mix. With GaussBlurSize 5 and i = -1: w0 ≈ 0.161, w1
				// ≈ 0.178, w ≈ 0.340, offset ≈ -1 + 0.525 = -0.475 texels.
				sample_offsets[num] = texel * (i + w1 / w);
				sample_weights[num] = w;

				total_sum += w;
				++num;
			}

			// Scaling the six weights to sum to 1 keeps overall brightness unchanged by the blur.
			float inv_total_sum = 1.0f / total_sum;
			for(int i=0; i<num; ++i) {
				sample_weights[i] *= inv_total_sum;
			}

			var sample_offset_values = new Vector4[8];
			// Two 2D offsets go into each Vector4; with six taps only entries 0 to 2 are filled,
			// matching the three _SampleOffsets uniforms.
			for (int i = 0; i < num; i += 2) {
				sample_offset_values[i / 2].x = sample_offsets[i].x;
				sample_offset_values[i / 2].y = sample_offsets[i].y;

				if (i + 1 < num) {
					sample_offset_values[i / 2].w = sample_offsets[i+1].x;
					sample_offset_values[i / 2].z = sample_offsets[i+1].y;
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

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
		[JetBrains.Annotations.UsedImplicitly]
		private void _SetupDofValues(ref Material material, Camera target_cam) {
			// Example: near 0.3 and far 1000 give clip_gap 999.7, so DofDistance 10 becomes about
			// 0.01 and DofRange 5 gives _DofInvRange of about 199.9.
			float clip_gap = target_cam.farClipPlane - target_cam.nearClipPlane;

			material.SetFloat("_DofDist",		DofDistance / clip_gap);
			material.SetFloat("_DofNearBlur",	DofNearBlur);
			material.SetFloat("_DofFarBlur",	DofFarBlur);
			material.SetFloat("_DofInvRange",	1.0f / (DofRange / clip_gap));
		}

		public override void Render(Camera target_cam, Camera main_cam, bool apply_only_cull_mask) {
			// The depth mode is forced only for the base render and then put back, so the camera
			// keeps its own setting afterwards.
			var org_depth_mode = target_cam.depthTextureMode;
			target_cam.depthTextureMode = DepthTextureMode.Depth;
			base.Render(target_cam, main_cam, apply_only_cull_mask);
			target_cam.depthTextureMode = org_depth_mode;
		}
		public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) {
			// Focus visualisation replaces the whole effect: pass 6 writes straight to destination
			// using only the DOF values.
			if (VisualizeFocus) {
				// visualize focus pass
				_SetupDofValues(ref _downsample_material, target);
				Graphics.Blit(source, destination, _downsample_material, 6);
				return;
			}

			// With both effects off the frame is copied unchanged and no temporary textures are
			// taken.
			if (!GlowEffect && !DofEffect) {
				Graphics.Blit(source, destination);
				return;
			}

			// Quarter-size buffers by integer division: a 1920x1080 source gives 480x270.
			int width = source.width / 4;
			int height = source.height / 4;

			var render_tex = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);

			// RGB holds tint times intensity and alpha holds the threshold; a white tint with
			// intensity 2 gives (2, 2, 2, GlowThreshold).
			_downsample_material.color = new Color(
				GlowTint.r * GlowIntensity,
				GlowTint.g * GlowIntensity,
				GlowTint.b * GlowIntensity,
				GlowThreshold);

			_SetupDofValues(ref _downsample_material, target);

			// The downsample pass depends on which effects are on: 0 for both, 1 for glow only, 2
			// for DOF only, because the both-off case has already returned.
			if (GlowEffect && DofEffect)
				Graphics.Blit(source, render_tex, _downsample_material, 0);
			else if (GlowEffect && !DofEffect)
				Graphics.Blit(source, render_tex, _downsample_material, 1);
			else
				Graphics.Blit(source, render_tex, _downsample_material, 2);

			// horizontal blur
			_SetupBlurValues(_horizontal_blur_material, new Vector2(1.0f / width, 0.0f));

			// vertical blur
			_SetupBlurValues(_vertical_blur_material, new Vector2(0.0f, 1.0f / height));


			// horizontal blur pass
			var blur_tex = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
			// Each blur step reads the previous texture into a fresh temporary and releases the
			// old one, so at most two temporaries are held at once.
			Graphics.Blit(render_tex, blur_tex, _horizontal_blur_material, 3);

			RenderTexture.ReleaseTemporary(render_tex);

			render_tex = blur_tex;

			
			// vertical blur pass
			blur_tex = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
			Graphics.Blit(render_tex, blur_tex, _vertical_blur_material, 3);

			RenderTexture.ReleaseTemporary(render_tex);

			render_tex = blur_tex;


			// The composite material needs its own DOF values because they have so far been set
			// only on the downsample material.
			_SetupDofValues(ref _composite_material, target);

			_composite_material.SetTexture("_Glow", render_tex);

			OnBeforeFinalBlit(destination, target);

			// Pass 5 is used for glow only; pass 4 covers both the combined case and the DOF-only
			// case.
			if (GlowEffect && DofEffect)
				Graphics.Blit(source, destination, _composite_material, 4);
			else if (GlowEffect && !DofEffect)
				Graphics.Blit(source, destination, _composite_material, 5);
			else
				Graphics.Blit(source, destination, _composite_material, 4);

			// The blurred texture stays bound as _Glow until here, so it is released only after
			// the final blit.
			RenderTexture.ReleaseTemporary(render_tex);
		}

	}
}
