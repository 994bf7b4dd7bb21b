/*
 * Keeps the list of buildings the role can currently build, and performs a build. Init caches the
 * role and rebuilds m_AvaliableBuildings, ordered by weight with the highest first.
 * BuildingFormula pays the cost, applies property changes and rewards, marks the building in the
 * save, logs it, refreshes the list and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame; 

public class TP_BuildingSystem : MonoBehaviour 
{
	public List<NFormula> m_BuildingFormulas;
	public List<NFormula> m_AvaliableBuildings;

	private NRole m_Role;
	public void Init()
	{
		m_Role = NFrame.Account.Role;
		if(m_Role == null)
			return ;

		UpdateBuildings();
	}

	public NFormula[] GetAvaliableBuildingList()
	{
		// Returns a copy, so callers cannot reorder the sorted list.
		return m_AvaliableBuildings.ToArray();
	}

	#region ___________MalformatState________________
	private void UpdateBuildings()
	{
		if(m_BuildingFormulas == null || m_BuildingFormulas.Count < 1)
		{
			if(m_BuildingFormulas == null)
				m_BuildingFormulas = new List<NFormula>();

			// Loaded only when the list is empty, so formulas assigned in the inspector are kept.
			m_BuildingFormulas.AddRange(NFormulaSystem.Instance.FindFormulas(string.Empty , -1 , "ALL" , "buildinglist"));
		}

		if(m_AvaliableBuildings == null)
		{
			m_AvaliableBuildings = new List<NFormula>();
		}
		m_AvaliableBuildings.Clear();//暂时清空建造可用列表
		
		foreach(var token in m_BuildingFormulas)
		{
			if(token == null)
				continue;

			bool Right = true;
			// A formula with a parent is listed only when the parent's symbol has a positive save
			// value, so finishing one building can unlock its children.
			if(token.m_Parent != null && m_Role.CheckDataInSave(token.m_Parent.m_Symbol.Original) <= 0)
			{
				Right = false;
			}

			if(Right && !NFormulaFactory.CheckFormulaCond(token))
			{
				Right = false;
			}

			if(Right)
				AddAvaliableBuilding(token);
		}
	}

	private void AddAvaliableBuilding(NFormula _Building)
	{
		if(_Building == null)
			return;

		if(m_AvaliableBuildings.Count < 1)
		{
			m_AvaliableBuildings.Add(_Building);
			return ;
		}

		bool Add = false;
		// Inserts before the first entry with lower weight; equal weights stay in insertion order.
		for(int i = 0 , max = m_AvaliableBuildings.Count ; i < max ; i ++ )
		{
			if(m_AvaliableBuildings[i].m_Weight < _Building.m_Weight)
			{
				Add = true;
				m_AvaliableBuildings.Insert(i , _Building);
				break;
			}
		}
		if(!Add)
			m_AvaliableBuildings.Add(_Building);
	}

	private IEnumerator __UpdateBuildings()
	{
		if(m_BuildingFormulas == null || m_BuildingFormulas.Count < 1)
		{
			if(m_BuildingFormulas == null)
				m_BuildingFormulas = new List<NFormula>();
			
			m_BuildingFormulas.AddRange(NFormulaSystem.Instance.FindFormulas(string.Empty , -1 , "ALL" , "buildinglist"));
		}

		if(m_AvaliableBuildings == null)
		{
			m_AvaliableBuildings = new List<NFormula>();
		}
		m_AvaliableBuildings.Clear();//暂时清空建造可用列表

		foreach(var token in m_BuildingFormulas)
		{
			if(token == null)
			{
				continue;
			}
			else if(m_Role.CheckDataInSave(token.m_Symbol.Original) == 0)
			{
				m_AvaliableBuildings.Add(token);
			}
		}

		yield return null;

		var Avaliables = NFormulaSystem.Instance.FindCurrentFormulas(m_AvaliableBuildings.ToArray() , string.Empty , "buildinglist");

		yield return null;
		m_AvaliableBuildings.Clear();
		foreach(var token in Avaliables)
		{
			if(token != null)
			{
				if(NFormulaFactory.CheckFormulaCond(token))
				{
					m_AvaliableBuildings.Add(token);
				}
			}
		}
		yield return null;
	}
	#endregion

	public bool BuildingFormula(NFormula _Form)
	{
		// A positive save value for the formula's symbol means it is already built, so it cannot
		// be built twice.
		if(_Form == null || m_Role.CheckDataInSave(_Form.m_Symbol.Original) > 0)
			return false;

		if(!NFormulaFactory.DoFormulasCost(_Form , m_Role))
			return false;

		NFormulaFactory.UseFormulaToChangeProp(_Form , m_Role);

		//先发奖励再变更建筑状态，防止装备状态改变导致发放奖励错误
		if(_Form.m_Reward != null)
		{
			for(int i = 0 ; i < _Form.m_Reward.Count ; i ++ )
			{
				m_Role.AddSaveData(_Form.m_Reward[i].m_Symbol , _Form.m_Reward[i].m_Number);
				TipBox.ShowGetItemMSG(_Form.m_Reward[i].m_Symbol , _Form.m_Reward[i].m_Number);
			}
		}

		m_Role.SetSaveDataValue(_Form.m_Symbol.Original , 1);

		NGameDataCollector.AddLog("HAVE_BUILDING" , _Form.m_Symbol.Original , 1);
		// Runs after the building is marked, so children that name it as their parent become
		// available.
		UpdateBuildings();

		NSavingManager.Instance.Save();

		return true;
	}
}
