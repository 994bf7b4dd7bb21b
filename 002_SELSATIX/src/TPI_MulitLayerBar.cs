/*
 * Shows a value in 0..1 split into stacked layers, as the boss window does with life percent.
 * SetLayerCount fixes the number of layers and the width of each. SetValue then picks the current
 * layer, colours the front and background from m_LayerColors, and sizes or fills the front to the
 * fraction left within that layer. In Filled mode the fraction goes to a TPI_StateBarWithLightSpot
 * on the front image when Start found one, and that bar animates the change. The layer text reads
 * "X" plus the layer number above the first layer.
 */
using UnityEngine;
using UnityEngine.UI;
public class TPI_MulitLayerBar : MonoBehaviour
{
	public UnityEngine.UI.Image m_Front;
	public UnityEngine.UI.Image m_Background;

	public Text m_LayerIndex;
	public bool m_ShowIndex;
	public TPI_StateBarWithLightSpot StatBar;
	public enum BarDirection
	{
		Horizontal = 0,
		Vertical,
	}

	public enum BarChangeModel
	{
		ScaleSize =1,
		Filled

	}

	public BarDirection m_Direction;
	public BarChangeModel m_ChangeModel;
	public Color[] m_LayerColors; 
	int m_LayerCount;
	float m_UnitValue;
	Vector2 m_DefaultSize;
	int m_LastLayerIndex= -1;
	bool isImState = false;
	// Use this for initialization
	void Start () 
	{
		if(m_Background != null)
		{
			m_DefaultSize = m_Background.rectTransform.sizeDelta;
			m_Front.rectTransform.sizeDelta = m_DefaultSize;
		}
		else
		{
			if(m_Front != null)
			{
				m_DefaultSize = m_Front.rectTransform.sizeDelta;
			}

		}
		if(m_Front != null)
		{
			StatBar = m_Front.GetComponent<TPI_StateBarWithLightSpot>();
			if(StatBar != null)
			{
				StatBar.m_Bar = m_Front;
			}
		}

	}

	public void SetLayerCount(int _Count)
	{
		m_LayerCount = _Count;
		m_UnitValue = 1.0f/_Count;
		if(m_LayerColors == null || m_LayerColors.Length == 0)
		{
			m_LayerColors = new Color[1];
			m_LayerColors[0] = Color.yellow;
			m_LayerColors[0].a = 1;
		}
		m_LastLayerIndex = -1;
	}

	public void SetValue(float _Value)
	{
		if(m_LayerCount <1 || m_UnitValue <= 0f)
		{
			return;
		}
		// Example: with 3 layers the unit is 1/3, so 0.5 gives index 1, shown as X2, with a
		// remaining fraction of (0.5 − 0.333) / 0.333 = 0.5. Indexes of m_LayerCount or more are
		// clamped to the top layer.
		int lIndex = (int)(_Value/m_UnitValue);
		if(lIndex >= m_LayerCount)
		{
			lIndex = m_LayerCount - 1;
		}

		if(m_LayerIndex!= null && m_LastLayerIndex != lIndex)
		{
			// The first layer picked after SetLayerCount is not counted as a switch. Later
			// switches set isImState, so the light-spot bar jumps to the new fraction instead of
			// sweeping across the whole layer.
			if(m_LastLayerIndex >-1)
			{
				isImState = true;
			}
			m_LastLayerIndex = lIndex;
			if(lIndex >0)
			{
				if(!m_LayerIndex.enabled && m_ShowIndex )
				{
					m_LayerIndex.enabled = true;
				}
				m_LayerIndex.text = "X"+(lIndex+1).ToString();
			}
			else
			{
				m_LayerIndex.enabled = false;
			}
		}
		m_Front.color = GetLayerColor(lIndex);
		if(m_Background != null)
		{
			// The background takes the next lower layer's colour, and on the bottom layer it is
			// clear because GetLayerColor returns Color.clear for −1.
			m_Background.color = GetLayerColor(lIndex - 1);
		}
		float ResPercent = (_Value - lIndex*m_UnitValue)/m_UnitValue;
		if(m_ChangeModel == BarChangeModel.ScaleSize)
		{
			Vector2 _Size = m_DefaultSize;
			if(m_Direction == BarDirection.Horizontal)
			{
				_Size.x = _Size.x*ResPercent;
				if(_Size.x <0.01f)
				{
					_Size.x = 0.01f;
				}
				m_Front.rectTransform.sizeDelta = _Size;
			}
			else
			{
				_Size.y = _Size.y*ResPercent;
				if(_Size.y < 0.01f)
				{
					_Size.y = 0.01f;
				}
				m_Front.rectTransform.sizeDelta = _Size;
			}
		}
		else if(m_ChangeModel == BarChangeModel.Filled)
		{
			if(StatBar!=null)
			{
				if(isImState)
				{
					StatBar.SetValueIm(ResPercent);
					isImState = false;
				}
				else
				{
					StatBar.SetValue(ResPercent);
				}
			}
			else
			{
				m_Front.fillAmount = ResPercent;
			}
		}
			
	}

	Color GetLayerColor(int _Index)
	{
		if(_Index < 0)
		{
			return Color.clear;
		}
		int realIndex = 0;
		// Colours repeat when there are more layers than colours; with two colours, layer index 2
		// uses m_LayerColors[0].
		realIndex = _Index%m_LayerColors.Length;
		return m_LayerColors[realIndex];
	}


	public void HideIndex()
	{
		m_ShowIndex = false;
		if(m_LayerIndex.enabled)
		{
			m_LayerIndex.enabled = false;

		}
	}
	public void ShowIndex()
	{
		m_ShowIndex = true;

	}
}
