/*
 * Feeds a dissolve shader: on enable it binds the dissolve texture, and each update packs amount
 * and thickness into one vector and writes a tinted edge color.
 */
#region DissolveFlow
using UnityEngine;
using JetBrains.Annotations;
using Enumerable=System.Linq.Enumerable;

namespace Norribex
{
	public abstract class DissolveFlow : Flow
	{
    	#region PROPERTY

		[Range(0,1)]public float DissolveAmount=0.0f;
		[Range(0,0.2f)]public float DissolveTickness=0.05f;
		public Texture2D DissolveTexture;
		public Color DissolveColor=Color.black;
		[Range(0,2)]public float DissolveColorIntensity=1.0f;

		protected DissolveFlow()
		{
			
		}
		#endregion

		#region INTERNAL INTERFACE
		#endregion

		#region PROTECTED INTERFACE
		protected override void OnEnableFlow(Material material)
		{
			material.SetTexture("_DissolveTex", DissolveTexture);
		}

		/// <summary>
		/// Example with thickness 0.05: amount 0 gives x = -0.05 and amount 1 gives 1.001, so the
		/// edge band fully enters and leaves the 0 to 1 range. z is 1/0.05 = 20, or 0 when
		/// thickness is zero so nothing divides by zero.
		/// </summary>
		protected override void UpdateFlow(Material material, float delta_time)
		{
			// 스크립트에서 조절
			var param = new Vector4(
				DissolveAmount*(1+DissolveTickness+0.001f) - DissolveTickness,	// 0 to 1
				DissolveTickness,						// 0 to 0.2
				Mathy.IsZero(DissolveTickness)?0:1/DissolveTickness,					// 1 to 200
				0);

			material.SetVector("_DissolveParam", param);
			material.SetVector("_DissolveColor", DissolveColor * DissolveColorIntensity);
		}
		#endregion
	}
}
#endregion
