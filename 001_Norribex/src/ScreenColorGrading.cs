/*
 * Applies color grading through lookup textures as a screen effect. CheckResources builds the
 * grading material and, when LookUpTex1 is unset, an identity lookup texture. Each frame,
 * DoScreenEffect picks the texture, blend weights and shader pass and blits through them. CleanUp
 * destroys the material and the helper texture.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace Norribex
{
	public abstract class ScreenColorGrading : ScreenEffectBase 
	{
		#region PROPERTIES

		public Texture LookUpTex1=null;
		public Texture LookUpTex2=null;

        [RangeAttribute(0,1)]public float BlendAmount1 = 1;
        [RangeAttribute(0,1)]public float BlendAmount2 = 1;

        [HideInInspector][SerializeField]Shader _color_grading_shader;
        Material	_color_grading_material;
		#endregion

        Texture     _reference_lut;

        /// <summary>
        /// Returns false when the shader is missing or unsupported. That leaves the effect without
        /// a material, so DoScreenEffect falls back to a plain copy.
        /// </summary>
        public override bool	CheckResources () 
        {
            if (_color_grading_shader==null || !_color_grading_shader.isSupported) {
                Develop.Log("Shader is not supported." + _color_grading_shader);
                return false;
            }

            // Create Material used to apply color grading
            _color_grading_material = new Material(_color_grading_shader)
            {
                hideFlags = HideFlags.HideAndDontSave
            };

            if(LookUpTex1==null)
            {
                _CreateReferenceLookUpTexture();
                Debug.Assert(_reference_lut!=null);
            }

            return true;
        }

		public void ReleaseHelperTexture()
		{
			if(_reference_lut!=null)
			{
				DestroyObject(_reference_lut);
				_reference_lut = null;
			}
		}

	    public override void CleanUp()
	    {
            // Don't need to clear shader because it's loaded prefab asset
	        if (_color_grading_material != null)
	        {
	            DestroyObject(_color_grading_material);
	            _color_grading_material = null;
	        }

            ReleaseHelperTexture();
	    }
		
		void _CreateReferenceLookUpTexture()
		{
			if(_reference_lut!=null)return;

            // Create and set identity LUT
            _reference_lut = new Texture2D(1024, 32, TextureFormat.RGB24, false, true)
            {
                hideFlags = HideFlags.HideAndDontSave,
                name = "look_up_texture",
                anisoLevel = 1,
                filterMode = FilterMode.Bilinear
            };

	        var s_tex = (Texture2D)_reference_lut;
            // Lays 32 slices of 32 by 32 side by side in a 1024-wide strip: red steps along x
            // inside a slice, green picks the row and blue picks the slice. E.g. x=1, y=2, z=3
            // writes index 1 + 2048 + 96 = 2145, which is row 2, column 97, with color (8, 16,
            // 24).
            var px = new Color32[32 * 32 * 32];

            for (int z = 0; z < 32; ++z) {
                var b_offset = z * 32;
                for (int y = 0; y < 32; ++y) {
                    var g_offset = y * 32 * 32;
                    for (int x = 0; x < 32; ++x) {
                        var r_offset = x + g_offset + b_offset;
                        var r = (byte)(x / 31.0f * 255);
                        var g = (byte)(y / 31.0f * 255);
                        var b = (byte)(z / 31.0f * 255);
                        px[r_offset] = new Color32(r, g, b, 255);
                    }
                }
            }
            s_tex.SetPixels32(px);
            // Apply uploads the written pixels to the GPU texture.
            s_tex.Apply();
		}

		public override void DoScreenEffect (RenderTexture source, RenderTexture destination, Camera target) 
		{
            // Fallback.
            // 특정 플랫폼(Galaxy note 1?)에서 _color_grading_material 이 제대로 인식되지 못한다...
            if (_color_grading_shader == null || _color_grading_material == null){
                // Without a material, the source is copied unchanged.
                OnBeforeFinalBlit(destination, target);
                Graphics.Blit(source, destination);
                return;
            }
			
            // Pass 0 when one texture applies at full weight, pass 1 when one blend amount is set,
            // pass 2 when two textures and three weights are set.
            int pass_index = 0;

			Texture lut_tex = LookUpTex1;
			// Without LookUpTex1, the identity texture is used, or LookUpTex2 instead if it is
			// set. BlendAmount2 below 1 then selects pass 1, with its value written into
			// _BlendAmount1.
			if(lut_tex==null)
			{
				lut_tex = _reference_lut;

				if(LookUpTex2!=null)
				{
					lut_tex = LookUpTex2;
					if(BlendAmount2<1.0f)
					{
						pass_index = 1;
						_color_grading_material.SetFloat("_BlendAmount1", BlendAmount2);
					}
				}
			}
			else
			{
				// If LookUpTex2 is absent or weighted at 0 or less, LookUpTex1 is used alone and
				// is blended only when BlendAmount1 is below 1.
				if(BlendAmount2<=0 || LookUpTex2==null)
				{
					if(BlendAmount1<1.0f)
					{
						pass_index = 1;
						_color_grading_material.SetFloat("_BlendAmount1", BlendAmount1);
					}
				}
				else
				{
					Debug.Assert(LookUpTex2!=null);
					pass_index = 2;
					// The remainder weight, e.g. 0.6 and 0.3 give 0.1.
					float BlendAmount3 = 1 - BlendAmount1 - BlendAmount2;
					_color_grading_material.SetFloat("_BlendAmount1", BlendAmount1);
					_color_grading_material.SetFloat("_BlendAmount2", BlendAmount2);
					_color_grading_material.SetFloat("_BlendAmount3", BlendAmount3);
					_color_grading_material.SetTexture("_LookUpTex2", LookUpTex2);
				}
			}

			_color_grading_material.SetTexture("_LookUpTex1", lut_tex);


            OnBeforeFinalBlit(destination, target);
            Graphics.Blit(source, destination, _color_grading_material, pass_index);
		}
	}
}
