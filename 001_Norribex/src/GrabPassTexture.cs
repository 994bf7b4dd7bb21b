using UnityEngine;

namespace Norribex
{
	// Gui depth 로 그려지는 경우에는 GrabPass 가 아닌 Image Filter 를 통한 효과만 가능
	/// <summary>
	/// Be located on camera object!
	/// 
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public abstract class GrabPassTexture : MonoBehaviour
	{
		/// <summary>
		/// Created on the first frame at the source size and reused after; it is only rebuilt after
		/// OnDisable releases it, so a later change in screen size keeps the old size.
		/// </summary>
		RenderTexture m_GrabTexture = null;

		public abstract GrabPassTexture GetComponentForSceneView(GameObject scene_entity);

		/// <summary>
		/// Runs before transparent geometry is drawn, so the grabbed copy holds opaque objects
		/// only.
		/// </summary>
		[ImageEffectOpaque]
		internal void OnRenderImage (RenderTexture source, RenderTexture destination) 
		{
			if(m_GrabTexture==null)
			{
				ReleaseTextures();

				m_GrabTexture = new RenderTexture
				(
					source.width,
					source.height,
					0,
					RenderTextureFormat.ARGB32,
					RenderTextureReadWrite.Linear
				)
				{
					
					// HideAndDontSave keeps the texture out of the scene and off disk; it has to
					// be destroyed explicitly in ReleaseTextures.
					hideFlags = HideFlags.HideAndDontSave
				};


				m_GrabTexture.name = "MyGrabTex";

				// Critical!!!
			    m_GrabTexture.useMipMap = false;        // 바뀌면 망한다;
			    m_GrabTexture.anisoLevel = 0;   // GL.GenMipmaps 함수 사용시 자동 mipmapping!!!!

			    m_GrabTexture.Create();
			}

			// NO PROBLEM!!! Non Inline Rendering!!!
		    if(m_GrabTexture && m_GrabTexture.IsCreated()) 
            {
				// Discarding before the overwrite avoids restoring the old contents on tiled GPUs.
				m_GrabTexture.DiscardContents();
            	Graphics.Blit(source, m_GrabTexture);
		        // Shaders read the copy as the global _GrabTexture; the camera image itself passes
		        // through unchanged below.
		        m_GrabTexture.SetGlobalShaderProperty("_GrabTexture");
		    }

		    Graphics.Blit (source, destination);

		}

		private void ReleaseTextures()
		{
			if(m_GrabTexture)
			{
				// DestroyXXX 를 호출해야 GC 가 처리되는 듯 (그래서 hideflagg 부여했음)
				DestroyImmediate(m_GrabTexture);
				m_GrabTexture = null;
			}
		}
		
		internal void OnDisable ()
		{
			ReleaseTextures();
		}

		internal void PostRender() 
		{
			if(m_GrabTexture)m_GrabTexture.DiscardContents();
		}
	}
}
