/*
 * Flashes a renderer by swapping in a private copy of its material, recolouring that copy, then
 * swapping the original back. BloomRuning blends From to To over Duration, shaped by Curve when it
 * has at least two keys and linear otherwise, and also shrinks _ExpandValue when the shader has
 * it. KeepBloomColor holds one colour for a set time. Only the hold raises m_IsBlooming, so
 * BeginBloom is ignored while a hold runs, and SetBloomColor stops every running effect before
 * starting a new hold.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("EG/Effect/MaterialBloom")]
//通过控制材质属性来显示闪光效果
[RequireComponent(typeof(Renderer))]
public class EGMaterialBloom : MonoBehaviour {
	
	public AnimationCurve Curve;
	public Color From = Color.white;    //开始的颜色
	public Color To = Color.red;        //结束的颜色
	public float Duration = 0.2f;		//时常
	public float MaxExpen = 0.2f;       //当材质存在_ExpandValue属性时，该值为属性的最大值，否则无效
	
	//核心是该类保存了一份要进行闪光的材质的引用
	protected Renderer MainRender;      //保存自身片的Renderer
	protected Material BloomMaterial;   //保存自身材质的引用
	protected Material OldMaterial;     //原始材质的引用
	void Start ()
	{
		//保存当前片使用的材质信息，为了安全考虑复制了一份材质，还得把贴图赋值给它
		MainRender = transform.GetComponent<Renderer> ();
		if (MainRender != null)
		{
			OldMaterial = MainRender.material;
			// The bloom copy is cloned from the original and given its main texture, so colour
			// changes never touch OldMaterial.
			BloomMaterial = (Material)Instantiate(OldMaterial);
			BloomMaterial.mainTexture = OldMaterial.mainTexture;
		}
	}
	/// <summary>
	/// 该方法，如果当前有材质可以赋值就返回true，没有就返回false
	/// </summary>
	/// <returns><c>true</c>, if to bloom material was seted, <c>false</c> otherwise.</returns>
	bool SetToBloomMaterial()
	{
		//判断该片是否存在
		if(MainRender == null)
		{
			return false;
		}
		//如果存在，进行赋值给闪光材质
		else if(OldMaterial != null && BloomMaterial == null)
		{
			// Rebuilds the copy if it is gone while the original remains.
			BloomMaterial = (Material)Instantiate(OldMaterial);
			BloomMaterial.mainTexture = OldMaterial.mainTexture;
		}
		else if(OldMaterial == null)
		{
			return false;
		}
		//材质赋值
		MainRender.material = BloomMaterial;
		return true;
	}
	void SetToOldMaterial()
	{
		if(OldMaterial == null )
		{
			return ;
		}
		MainRender.material = OldMaterial;
	}
	/// <summary>
	/// 开启闪光效果
	/// </summary>
	public void BeginBloom()
	{
		//判断当前是否正在闪光效果状况中
		if(m_IsBlooming == true)
		{
			return ;
		}
		//判断当前是否有闪光材质效果
		if(MainRender == null)
		{
			return ;
		}
		//满足条件，开启协程
		if(gameObject.activeInHierarchy)
			StartCoroutine(BloomRuning());
	}
	//关闭闪光效果
	public void EndBloom()
	{
		SetToOldMaterial();
	}
	IEnumerator BloomRuning()
	{
		if(SetToBloomMaterial())
		{
			float Init = Time.time;
			while(Time.time - Init < Duration)
			{
				// Example: Duration 0.2 and 0.1 s elapsed give process 0.5; with no usable curve
				// the colour is halfway between From and To, and with MaxExpen 0.2 _ExpandValue is
				// (1 - 0.5) * 0.2 = 0.1.
				float process = (Time.time - Init) / Duration;
				float factor = 0.0f;
				if(Curve!=null&&Curve.length>1)
				{
					factor = Curve.Evaluate(process);
				}
				else
				{
					factor = process;
				}
				Color main = Color.Lerp(From,To,factor);
				BloomMaterial.color = main;
				if(BloomMaterial.HasProperty("_ExpandValue"))
				{
					BloomMaterial.SetFloat("_ExpandValue",(1.0f - factor) * MaxExpen);
				}
				yield return 0;
			}
		}
		// Also reached when the swap failed; SetToOldMaterial returns early if there is no
		// original.
		SetToOldMaterial();
	}
	public void SetBloomColor(Color _Color,float _Duration)
	{
		// Stopping coroutines can cut a hold short before it clears m_IsBlooming; the new hold
		// raises it again and clears it when it ends.
		StopAllCoroutines();
		SetToOldMaterial();
		StartCoroutine(KeepBloomColor(_Color,_Duration));
	}
	bool m_IsBlooming;
	IEnumerator KeepBloomColor(Color _Color,float _Duration)
	{
		m_IsBlooming = true;
		if(SetToBloomMaterial())
		{
			float Init = Time.time;
			BloomMaterial.color = _Color;
			while((Time.time - Init) < _Duration)
			{
				yield return 0;
			}
		}
		SetToOldMaterial();
		m_IsBlooming = false;
	}
	
}
