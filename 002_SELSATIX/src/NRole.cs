/*
 * Keeps one role's saved state: warehouse item counts, the items the expedition team carries,
 * castle properties, map progress and dead heroes. InitRole registers the role with NSavingManager
 * and sets the name that SaveKey builds the key from. It then requests a read and starts Init,
 * which waits until ReadDataToTable sets ReadDataReady before it initialises the expedition packet
 * and raises RoleDataReady. Saving turns each dictionary into an NLTable string and swaps ',' for
 * tab and '#' for '%', so the five sections fit as comma columns of one row; the Deserilize
 * methods undo those swaps. The warehouse helpers copy the "diamond" count into NNSaveDataSystem
 * account info, and the expedition methods move counts between the warehouse, the team data and
 * the packet.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SELSATIX;
using SELSATIX.U3D.Frame;
/// <summary>  
/// 角色绑定   
/// </summary>  
public class NRole : NSaveBaseData
{
	/// <summary>
	/// InitDefaultData casts its loop index to this enum, and CheckProperty parses m_PropDic keys
	/// back into it with Enum.Parse. Because of that, the declaration order and the names are both
	/// part of the save format: the names are the property keys.
	/// </summary>
	public enum RolePropTpye
	{
		IPT_PROFITONTIME,   //领取时长
		IPT_PROFITOFFTIME,	//离线时长
	   	IPT_TAX,            // 征税数量
		IPT_TAXCD,          // 征税CD
		IPT_GATHER,         // 采集数量
		IPT_GATHERCD,		// 采集CD
		IPT_BAGSIZE,		// 冒险者背包容量
		IPT_TEAMNUM,    // 队伍战斗人数
		IPT_VIEWRANGE,   // 视距
		IPT_MOVECOST,   //移动消耗baifenbi
		IPT_WORKERMAX,  // 工头数量扩展
		IPT_RELIFERATIO, //ModifyCurHP 回复系数
	}

	/// <summary>
	/// Joined to the role name by SaveKey, so a role named "A" saves under "A_RoleData".
	/// CheckProperty also passes it as the sender of its messages.
	/// </summary>
	protected const string RoleKey = "RoleData";
	// 名字
	protected string RoleName;
	// 仓库
	public Dictionary<string, NSaveInfoData> m_Warehouse;
	// 出征队伍
	public ExpeditionTeamData ExpeditionTeam;
	// 城堡属性
	public Dictionary<string, NPropSaveData> m_PropDic;
	// 地图进度
	public Dictionary<string ,NMapInfoSaveData> m_MapSaveData;

	// 死亡英雄
	public Dictionary<string, NSaveInfoData> m_DeathHeroDic;

	// 角色的队伍
	public NExpeditionPacket RoleExpeditionTeamPacket;
	/// <summary>
	/// Set only at the end of Init, after the read has finished and the packet is initialised.
	/// Other code can poll it before it touches the role's collections.
	/// </summary>
	public bool RoleDataReady = false;
	
	// 读取中
	private bool ReadDataReady = false;

	// 部队返回城堡的物品信息的缓存
	public Dictionary<string, int> m_BackItemInfoCash = new Dictionary<string, int>();
	/// <summary>
	/// Stays -1 until TeamDeadBackFortress sets it: 2 when the team returns with no move power,
	/// otherwise 1.
	/// </summary>
	public int m_BackType = -1;
	public NRole()
	{
		
	}
	
	void Awake()
	{
		
	}
	
	/// <summary>
	/// The order matters. Registration comes first, and RoleName must be set before Read because
	/// SaveKey builds the storage key from it. Without a saving manager nothing here reaches
	/// ReadDataToTable, so Init keeps yielding.
	/// </summary>
	public void InitRole(string _RoleName)
	{
		if (NSavingManager.Instance != null)
		{
			NSavingManager.Instance.ResgisterSaveInterface(this);
		}
		
		RoleName = _RoleName;
		
		if (NSavingManager.Instance != null)
		{
			NSavingManager.Instance.Read(this);
		}

		StartCoroutine(Init());
	}
	
	/// <summary>
	/// Yields once per frame until ReadDataReady is true, so the packet is only initialised with
	/// this role after its data has been read or defaulted.
	/// </summary>
	public IEnumerator Init()
	{
		while (!ReadDataReady)
		{
			yield return 0;
		}

		if (RoleExpeditionTeamPacket != null)
		{
			RoleExpeditionTeamPacket.Init(this);
		}
		Debug.Log("RoleInit Ready");
		RoleDataReady = true;
		yield return 0;
	}
	// 初始化数据
	public void InitDefaultData()
	{
		// Each collection is created only when it is null, so data already loaded is kept and only
		// the missing parts get fresh empty containers.
		if (m_Warehouse == null)
		{
			m_Warehouse= new Dictionary<string, NSaveInfoData>();
		}
		
		if (ExpeditionTeam == null)
		{
			ExpeditionTeam = new ExpeditionTeamData();
		}
		
		if (m_PropDic == null)
		{
			m_PropDic = new Dictionary<string, NPropSaveData>();
		}
		
		if(m_DeathHeroDic==null)
		{
			m_DeathHeroDic = new Dictionary<string, NSaveInfoData>();
		}
		
		if(m_MapSaveData==null)
		{
			m_MapSaveData = new Dictionary<string, NMapInfoSaveData>();
		}
		
		// Walks the enum names in declaration order while counter t is cast back to the enum, so
		// each name receives its own default. For example, the tenth name, IPT_MOVECOST, gets 100.
		// Dictionary.Add throws ArgumentException if a name is already a key in m_PropDic.
		Type _tpye = typeof(RolePropTpye);
	// 获取器名称并装入字符串数组
		String[] _currentTypeNames = Enum.GetNames(_tpye);
		// 输出枚举信息
		int t = 0;
		foreach (string _current in _currentTypeNames)
		{
			RolePropTpye _prop = (RolePropTpye)t;
			switch (_prop)
			{
			case RolePropTpye.IPT_PROFITONTIME:
				NPropSaveData _PTime = new NPropSaveData();
				_PTime.PropTpye = _current;
				_PTime.Value = 20;
				m_PropDic.Add(_current,_PTime);
				break;
			case RolePropTpye.IPT_PROFITOFFTIME:
				NPropSaveData _PoffTime = new NPropSaveData();
				_PoffTime.PropTpye = _current;
				_PoffTime.Value = 3600;
				m_PropDic.Add(_current,_PoffTime);
				break;
			case RolePropTpye.IPT_TAX:
				NPropSaveData _PTax = new NPropSaveData();
				_PTax.PropTpye = _current;
				_PTax.Value = 1;
				m_PropDic.Add(_current,_PTax);
				break;
			case RolePropTpye.IPT_TAXCD:
				NPropSaveData _PTaxCD = new NPropSaveData();
				_PTaxCD.PropTpye = _current;
				_PTaxCD.Value = 1;
				m_PropDic.Add(_current,_PTaxCD);
				break;
			case RolePropTpye.IPT_GATHER:
				NPropSaveData _PGather = new NPropSaveData();
				_PGather.PropTpye = _current;
				_PGather.Value = 1;
				m_PropDic.Add(_current,_PGather);
				break;
			case RolePropTpye.IPT_GATHERCD:
				NPropSaveData _PGatherCD = new NPropSaveData();
				_PGatherCD.PropTpye = _current;
				_PGatherCD.Value = 30;
				m_PropDic.Add(_current,_PGatherCD);
				break;
			case RolePropTpye.IPT_BAGSIZE:
				NPropSaveData _PBagSize = new NPropSaveData();
				_PBagSize.PropTpye = _current;
				_PBagSize.Value = 15;
				m_PropDic.Add(_current,_PBagSize);
				break;
			case RolePropTpye.IPT_TEAMNUM:
				NPropSaveData _PTeamNum = new NPropSaveData();
				_PTeamNum.PropTpye = _current;
				_PTeamNum.Value = 3;
				m_PropDic.Add(_current,_PTeamNum);
				break;
			case RolePropTpye.IPT_VIEWRANGE:
				NPropSaveData _PVRange = new NPropSaveData();
				_PVRange.PropTpye = _current;
				_PVRange.Value = 1;
				m_PropDic.Add(_current,_PVRange);
				break;
			case RolePropTpye.IPT_MOVECOST:
				NPropSaveData _PMCost = new NPropSaveData();
				_PMCost.PropTpye = _current;
				_PMCost.Value = 100;
				m_PropDic.Add(_current,_PMCost);
				break;
			case RolePropTpye.IPT_WORKERMAX:
				NPropSaveData _PWorkerMax = new NPropSaveData();
				_PWorkerMax.PropTpye = _current;
				_PWorkerMax.Value = 0;
				m_PropDic.Add(_current,_PWorkerMax);
				break;
			case RolePropTpye.IPT_RELIFERATIO:
				NPropSaveData _PRelifeRatio = new NPropSaveData();
				_PRelifeRatio.PropTpye = _current;
				_PRelifeRatio.Value = 50;
				m_PropDic.Add(_current,_PRelifeRatio);

				break;
			default:
				break;
			}
			// t must advance once per name so the cast above stays in step with _current.
			t++;
		}
	}

	public override NLTable SaveDataToTable ()
	{
		// Sets NLTable's shared separator to ',' because the single row built below packs its five
		// sections into comma-separated columns.
		if(NLTable.CharSplit!=',')
			NLTable.CharSplit=',';
		NLTable _Table = new NLTable();
		_Table.AddColumn("WareHouse");
		_Table.AddColumn("ExpeditionTeam");
		_Table.AddColumn("PropData");
		_Table.AddColumn("MapSaveInfo");
		_Table.AddColumn("DeadHeroInfo");


		List<string> _saveStrings =  new List<string>();

		// Each section is an NLTable string. Its commas become tabs and '#' becomes '%' so no
		// outer comma appears inside a column. The Deserilize methods turn '%' into newlines and
		// tabs back into commas when reading.
		string _warehouse = WarehouseDataToString().Replace(',','\t').Replace('#','%');
		string _expedition = ExpeditionTeamToString().Replace(',','\t').Replace('#','%');
		string _prop = PropToString().Replace(',','\t').Replace('#','%');
		string _mapSaveInfo = MapSaveInfoToString().Replace(',','\t').Replace('#','%');
		string _deadHero = DeadHeroInfoToString().Replace(',','\t').Replace('#','%');
		// The five values must stay in the same order as the columns added above, which are the
		// names ReadDataToTable reads back through NRoleSaveData.
		string value = _warehouse+","+_expedition+","+_prop+","+_mapSaveInfo+","+_deadHero;

		_saveStrings.Add(value);

		NTRow _Row = new NTRow(_Table, _saveStrings.ToArray());
		_Table.Rows.Add(_Row);

		return _Table;
	}

	// 根据key
	public override string SaveKey()
	{
		string _RoleDataSaveKey = RoleName + "_" + RoleKey;
		return _RoleDataSaveKey;
	}
	//读数据
	public override void ReadDataToTable(NLTable _Data)
	{
		// With a table, every row is deserialized but only the last one is kept in _RoleData.
		if(_Data!=null)
		{
			NRoleSaveData _RoleData = null;
			int _I = 0;
			foreach (SELSATIX.NTRow _Row in _Data.Rows)
			{
				NLIni _Ini = _Row.ToIni();
				Debug.Log(_Ini.ToString());
				_RoleData = NLSerialer.DeSerial<NRoleSaveData>(_Ini);
				
				_I++;
			}
			// The sections replace the current collections only when the warehouse text is
			// present. Otherwise the fields keep whatever they held before.
			if (_RoleData!=null&&!string.IsNullOrEmpty(_RoleData.WareHouse))
			{
				//仓库数据
				m_Warehouse = DeserilizeSaveDatas(_RoleData.WareHouse);
				// 出征队伍数据
				ExpeditionTeam = DeserilizeExpeditionTeamData(_RoleData.ExpeditionTeam);
				// 城堡属性
				m_PropDic = DeserilizePropData(_RoleData.PropData);
				//战斗地图进度
				m_MapSaveData = DeserilizeMapSaveInfoData(_RoleData.MapSaveInfo);
				// 死亡英雄
				m_DeathHeroDic = DeserilizeDeadHerosDatas(_RoleData.DeadHeroInfo);
			}
		}
		else
		{
			// With no saved data, defaults are built and written back at once, so the next read
			// finds a table.
			InitDefaultData();
			//没有数据就存一下
			if(NSavingManager.Instance != null)
			{
				NSavingManager.Instance.Save(this);
			}
		}
		
		// Set in both branches. This is what releases the wait loop in Init.
		ReadDataReady=true;
	}

	#region save 转存
	//连起来
	/// <summary>  
	/// 仓库数据转储格式  
	/// </summary>  
	/// <param name="Num">WareHouse</param>
	public string WarehouseDataToString()
	{
		string _SaveString = string.Empty;
		NLTable _Table = new NLTable();
		_Table.AddColumn("SaveID");
		_Table.AddColumn("Num");


		// A null warehouse still produces a table string with the SaveID and Num headers and no
		// rows.
		if(m_Warehouse!=null)
		{
			foreach (NSaveInfoData _Data  in m_Warehouse.Values)
			{
				NTRow _Row = new NTRow(_Table, new string[]
				{
					_Data.SaveID,
					_Data.Num.ToString(),
				});
				_Table.Rows.Add(_Row);
			}
		}

		_SaveString = _Table.ToString();

		return _SaveString;
	}

	/// <summary>  
	/// 出征队伍保存数据转储格式
	/// </summary>  
	/// <param name="Num">角色保存数据</param>
	public string ExpeditionTeamToString()
	{
		string _SaveString = string.Empty;
		NLTable _Table = new NLTable();
		_Table.AddColumn("SaveID");
		_Table.AddColumn("Num");
		
		// If either the team or its TakingDatas is null, only the headers are written.
		if(ExpeditionTeam!=null&&ExpeditionTeam.TakingDatas!=null)
		{
			foreach (NSaveInfoData _Data  in ExpeditionTeam.TakingDatas.Values)
			{
				NTRow _Row = new NTRow(_Table, new string[]
				{
					_Data.SaveID,
					_Data.Num.ToString()
				});
				_Table.Rows.Add(_Row);
			}
		}
		
		_SaveString = _Table.ToString();
		
		return _SaveString;
	}
	
	/// <summary>  
	/// 角色属性转储格式
	/// </summary>  
	/// <param name="Num">WareHouse</param>
	public string PropToString()
	{
		string _SaveString = string.Empty;
		NLTable _Table = new NLTable();
		_Table.AddColumn("PropTpye");
		_Table.AddColumn("Value");
		
		// Writes one row per property, using the enum name as PropTpye and its integer Value.
		if(m_PropDic!=null)
		{
			foreach (NPropSaveData _Data  in m_PropDic.Values)
			{
				NTRow _Row = new NTRow(_Table, new string[]
				                       {
					_Data.PropTpye,
					_Data.Value.ToString()
				});
				_Table.Rows.Add(_Row);
			}
		}
		
		_SaveString = _Table.ToString();
		
		
		return _SaveString;
	}
	
	/// <summary>  
	/// 地图信息转储数据格式
	/// </summary>  
	/// <param name="Num">地图进度信息</param>
	public string MapSaveInfoToString()
	{
		string _SaveString = string.Empty;
		NLTable _Table = new NLTable();
		_Table.AddColumn("MapSymbol");
		_Table.AddColumn("SaveTime");
		
		// SaveTime is stored as the text that AddSaveMapDataInfo produced, with no conversion.
		if(m_MapSaveData!=null)
		{
			foreach (NMapInfoSaveData _Data  in m_MapSaveData.Values)
			{
				NTRow _Row = new NTRow(_Table, new string[]
				                       {
					_Data.MapSymbol,
					_Data.SaveTime
				});
				_Table.Rows.Add(_Row);
			}
		}
		
		_SaveString = _Table.ToString();
		return _SaveString;
	}

	/// <summary>  
	/// 死亡英雄转储数据格式
	/// </summary>  
	/// <param name="Num">地图进度信息</param>
	public string DeadHeroInfoToString()
	{
		string _SaveString = string.Empty;
		NLTable _Table = new NLTable();
		_Table.AddColumn("SaveID");
		_Table.AddColumn("Num");
		
		// Uses the same SaveID/Num layout as the warehouse, which is why DeserilizeDeadHerosDatas
		// parses it the same way.
		if(m_DeathHeroDic!=null)
		{
			foreach (NSaveInfoData _Data  in m_DeathHeroDic.Values)
			{
				NTRow _Row = new NTRow(_Table, new string[]
				                       {
					_Data.SaveID,
					_Data.Num.ToString()
				});
				_Table.Rows.Add(_Row);
			}
		}
		
		_SaveString = _Table.ToString();
		return _SaveString;
	}

	#endregion
	
	#region 反转拆分
	/// <summary>  
	/// 反转仓库数据
	/// </summary>  
	/// <param name="Num">数据</param>
	public Dictionary<string, NSaveInfoData> DeserilizeSaveDatas(string _Data)
	{
		// Always returns a new dictionary, which is empty for null or empty input, so callers
		// never get null.
		Dictionary<string, NSaveInfoData> _SaveDatas  = new Dictionary<string, NSaveInfoData>();
		if(!string.IsNullOrEmpty(_Data))
		{
			// Undoes the swaps made in SaveDataToTable: '%' becomes the newline row separator and
			// tabs become commas again before the table is parsed.
			NLTable _Datas = new NLTable(_Data.Replace('%','\n').Replace('\t',','), '\n');
			foreach (NTRow _Row in _Datas.Rows)
			{
				NLIni _Ini = _Row.ToIni();
				NSaveInfoData _SaveInfoData =NLSerialer.DeSerial<NSaveInfoData>(_Ini);
				
				// When two rows share a SaveID, the first one wins and later rows are dropped.
				if(!_SaveDatas.ContainsKey(_SaveInfoData.SaveID))
				{
					_SaveDatas.Add(_SaveInfoData.SaveID,_SaveInfoData);
				}
				
				Debug.Log(_SaveInfoData.Num);
			}
			return _SaveDatas;
		}
		return _SaveDatas;
	}
	
	/// <summary>  
	/// 反转角色属性数据
	/// </summary>  
	/// <param name="Num">数据</param>
	public Dictionary<string,NPropSaveData> DeserilizePropData(string _Data)
	{
		Dictionary<string,NPropSaveData> _PropSaveDatas = new Dictionary<string, NPropSaveData>();
		if(!string.IsNullOrEmpty(_Data))
		{
			NLTable _Datas = new NLTable(_Data.Replace('%','\n').Replace('\t',','), '\n');
			foreach (NTRow _Row in _Datas.Rows)
			{
				NLIni _Ini = _Row.ToIni();
				NPropSaveData _PropSaveInfo =NLSerialer.DeSerial<NPropSaveData>(_Ini);
				
				// Duplicate property names keep the first row, just as in the warehouse parser.
				if(!_PropSaveDatas.ContainsKey(_PropSaveInfo.PropTpye))
				{
					_PropSaveDatas.Add(_PropSaveInfo.PropTpye,_PropSaveInfo);
				}
				Debug.Log("PropValue = "+_PropSaveInfo.Value);
			}
			return _PropSaveDatas;
		}
		return _PropSaveDatas;
	}
	
	/// <summary>  
	/// 反转出征队伍数据
	/// </summary>  
	/// <param name="Num">数据</param>
	public ExpeditionTeamData DeserilizeExpeditionTeamData(string _Data)
	{
		ExpeditionTeamData _ExpeditionTeam = new ExpeditionTeamData();
		if(!string.IsNullOrEmpty(_Data))
		{
			// Team data is stored in the same format as the warehouse, so the warehouse parser is
			// reused. Empty input leaves the empty TakingDatas created by the constructor.
			_ExpeditionTeam.TakingDatas = DeserilizeSaveDatas(_Data);
			return _ExpeditionTeam;
		}
		return _ExpeditionTeam;
	}
	
	/// <summary>  
	/// 反转地图进度数据
	/// </summary>  
	/// <param name="Num">数据</param>
	public Dictionary<string, NMapInfoSaveData> DeserilizeMapSaveInfoData(string _Data)
	{
		Dictionary<string, NMapInfoSaveData> _mapSaveInfo = new Dictionary<string, NMapInfoSaveData>();
		if(!string.IsNullOrEmpty(_Data))
		{
			NLTable _Datas = new NLTable(_Data.Replace('%','\n').Replace('\t',','), '\n');
			foreach (NTRow _Row in _Datas.Rows)
			{
				NLIni _Ini = _Row.ToIni();
				NMapInfoSaveData _SaveInfoData = NLSerialer.DeSerial<NMapInfoSaveData>(_Ini);
				
				// Duplicate map symbols keep the first row read.
				if(!_mapSaveInfo.ContainsKey(_SaveInfoData.MapSymbol))
				{
					_mapSaveInfo.Add(_SaveInfoData.MapSymbol,_SaveInfoData);
				}
				
				Debug.Log("MapInfoSaveTime = "+_SaveInfoData.SaveTime);
			}
			return _mapSaveInfo;
		}
		return _mapSaveInfo;
	}
	/// <summary>  
	/// 反转死亡英雄数据
	/// </summary>  
	/// <param name="Num">数据</param>
	public Dictionary<string, NSaveInfoData> DeserilizeDeadHerosDatas(string _Data)
	{
		Dictionary<string, NSaveInfoData> _saveDatas  = new Dictionary<string, NSaveInfoData>();
		if(!string.IsNullOrEmpty(_Data))
		{
			NLTable _Datas = new NLTable(_Data.Replace('%','\n').Replace('\t',','), '\n');
			foreach (NTRow _Row in _Datas.Rows)
			{
				NLIni _Ini = _Row.ToIni();
				NSaveInfoData _SaveInfoData =NLSerialer.DeSerial<NSaveInfoData>(_Ini);
				
				if(!_saveDatas.ContainsKey(_SaveInfoData.SaveID))
				{
					_saveDatas.Add(_SaveInfoData.SaveID,_SaveInfoData);
				}
				
				Debug.Log(_SaveInfoData.Num);
			}
			return _saveDatas;
		}
		return _saveDatas;
	}


	#endregion
	#region 通用接口
	/// <summary>  
	/// 检查数据是否存在
	/// </summary>  
	/// <param name="Num">返回一个数量,写地图用</param>
	public int CheckDataInSave(string _Symbol)
	{
		// Returns the stored count, -1 when the symbol is not in the warehouse, and -2 for a null
		// or empty symbol. A stored 0 therefore still differs from -1. m_Warehouse must not be
		// null.
		if(!string.IsNullOrEmpty(_Symbol))
		{
			if(m_Warehouse.ContainsKey(_Symbol))
			{
				return m_Warehouse[_Symbol].Num;
			}
			else
				return -1;
		}
		return -2;
		
	}
	/// <summary>  
	/// 写入Key对应的数据的接口
	/// </summary>  
	/// <param name="Num">对应名称</param>
	public void SetSaveDataValue(string _Symbol,int Value)
	{
		if(!string.IsNullOrEmpty(_Symbol))
		{
			if(m_Warehouse.ContainsKey(_Symbol))
			{
				// Replaces the count instead of adding to it; AddSaveData is the method that
				// accumulates.
				m_Warehouse[_Symbol].Num = Value;
				// Every path that changes the "diamond" count copies the new value as a string
				// into the account info kept by NNSaveDataSystem.
				if (_Symbol == "diamond")
				{
					NNSaveDataSystem.SavingDataToJson.accoutInfo.diamond = m_Warehouse[_Symbol].Num.ToString();
				}
			}
			else
			{
				NSaveInfoData _Data= new NSaveInfoData();
				_Data.SaveID = _Symbol;
				_Data.Num = Value;
				m_Warehouse.Add(_Symbol,_Data);
				if (_Symbol == "diamond")
				{
					NNSaveDataSystem.SavingDataToJson.accoutInfo.diamond = m_Warehouse[_Symbol].Num.ToString();
				}
			}
		}
	}	


	/// <summary>  
	/// 删除对应SaveKey的数据
	/// </summary>  
	/// <param name="Num">对应名称</param>
	public void RemoveSaveData(string _Symbol)
	{
		if(!string.IsNullOrEmpty(_Symbol))
		{
			if(m_Warehouse.ContainsKey(_Symbol))
			{
				m_Warehouse.Remove(_Symbol);
			}
		}
	}

	//仓库中道具数量
	public int ItemNumInWarehouse(string _Symbol)
	{
		// No empty-string guard here. A null symbol makes Dictionary.ContainsKey throw, and a
		// missing symbol returns -1.
		if(m_Warehouse.ContainsKey(_Symbol))
		{
			return m_Warehouse[_Symbol].Num;
		}
		else
		{
			return -1;
		}
	}
	/// <summary>      
	/// 修改仓库中道具数量 
	/// </summary>  
	/// <param name="Num">加上一个数量</param>
	public bool ChangeItemNumInWarehouse(string _Symbol, int num)
	{
		// Only existing entries change, and num is added without a lower bound, so a negative num
		// can push the count below zero, unlike SubSaveData.
		if(m_Warehouse.ContainsKey(_Symbol))
		{
			m_Warehouse[_Symbol].Num += num;
			return true;
		}
		return false;
	}
	/// <summary>  
	/// 存入物品,存在就加到数量上
	/// </summary>  
	/// <param name="Num">存入信息</param>
	/// <remarks>  
	/// 没有就创建新的,有的话就加数量
	/// </remarks>  
	public void AddSaveData(string _Symbol,int Count)
	{
		// New symbols start at Count, and existing ones accumulate: 5 stored plus Count 3 gives 8.
		if(!string.IsNullOrEmpty(_Symbol))
		{
			if(m_Warehouse.ContainsKey(_Symbol))
			{
				m_Warehouse[_Symbol].Num+=Count;
				if (_Symbol == "diamond")
				{
					NNSaveDataSystem.SavingDataToJson.accoutInfo.diamond = m_Warehouse[_Symbol].Num.ToString();
				}
			}
			else
			{
				
				NSaveInfoData _Data = new NSaveInfoData();
				_Data.SaveID = _Symbol;
				_Data.Num = Count;
				m_Warehouse.Add(_Symbol,_Data);
				if (_Symbol == "diamond")
				{
					NNSaveDataSystem.SavingDataToJson.accoutInfo.diamond = m_Warehouse[_Symbol].Num.ToString();
				}
			}

			// 这里的性能不好说不定要变
			NGameDataCollector.AddLog("HAVE_ITEM",_Symbol,Count);


			// HAVE_GOLD_TOTAL is logged only for gold with a positive Count.
			if( _Symbol=="gold" && Count>0 )
			{
				// 这里基本只调用一次
				NGameDataCollector.AddLog("HAVE_GOLD_TOTAL",_Symbol,Count);
			}
		}

	}
	/// <summary>  
	/// 减去一个数量,小于就为0;
	/// </summary>  
	/// <param name="Num">存入信息</param>
	public void SubSaveData(string _Symbol,int Count)
	{
		if(!string.IsNullOrEmpty(_Symbol))
		{
			if(m_Warehouse.ContainsKey(_Symbol))
			{
				// Clamped at zero: 5 stored minus 8 leaves 0, not -3. A symbol that is not in the
				// warehouse is ignored.
				m_Warehouse[_Symbol].Num = Mathf.Max(0,m_Warehouse[_Symbol].Num - Count);
				if (_Symbol == "diamond")
				{
					NNSaveDataSystem.SavingDataToJson.accoutInfo.diamond = m_Warehouse[_Symbol].Num.ToString();
				}
			}
		}
	}
	#endregion

	#region 队伍出发等修改数据的方法
	/// <summary>  
	/// 战斗队伍出发行为
	/// </summary>  
	/// <remarks>  
	/// 出发的时候保存的数据扣除对应数量 
	/// </remarks>  
	public void ExpeditionTeamLeaveFortress()
	{
		// Subtracts every carried count from the warehouse through SubSaveData, so each result is
		// clamped at zero. TakingDatas itself is not changed.
		if(ExpeditionTeam!=null)
		{
			foreach (NSaveInfoData _Data in ExpeditionTeam.TakingDatas.Values)
			{
				SubSaveData(_Data.SaveID,_Data.Num);
			}
		}
	}
	/// <summary>  
	/// 战斗队伍回来时的行为
	/// </summary>  
	/// <remarks>  
	/// 回到城内时data中数据加回仓库的数据
	/// </remarks>  
	public void ExpeditionTeamBackFortress()
	{
		// 清除缓存的物品信息,用于报错回到城堡时的物品信息
		m_BackItemInfoCash.Clear();
		if(ExpeditionTeam!=null)
		{
			// Works on a copy of the values, so removing entries inside the loop never touches
			// TakingDatas or breaks its enumeration.
			List<NSaveInfoData> _Datas = new List<NSaveInfoData>(ExpeditionTeam.TakingDatas.Values);

			if(_Datas!=null )
			{
				for(int i =0; i< _Datas.Count;i++)
				{
					// Nothing is added back while the resource manager or its item table is
					// missing.
					if(NResourceManager.Instance!=null&&NResourceManager.Instance.ItemStaticDic!=null )
					{
						// 物品进背包
						if(NResourceManager.Instance.ItemStaticDic.ContainsKey(_Datas[i].SaveID))
						{
							// Items known to the static table go back into the warehouse, and
							// their counts are summed in m_BackItemInfoCash.
							AddSaveData(_Datas[i].SaveID,_Datas[i].Num);
							// 记录缓存
							if(m_BackItemInfoCash.ContainsKey(_Datas[i].SaveID))
							{
								m_BackItemInfoCash[_Datas[i].SaveID] += _Datas[i].Num;
							}
							else
							{
								m_BackItemInfoCash.Add(_Datas[i].SaveID ,_Datas[i].Num);
							}

							NItemData _Item = NResourceManager.Instance.ItemStaticDic[_Datas[i].SaveID];


							if(_Item != null)
							{
								// 物品可以带回才移除
								string[] _FlagString = _Item.flag.Split(new char[1]{';'});
								// ORs the ItemFlags value of each ';'-separated name into one mask
								// and ignores unknown names. For example, names mapped to 4 and 16
								// give 20.
								int _Flag = 0;
								foreach (string _item in _FlagString)
								{
									if(NResourceManager.Instance.ItemFlags.ContainsKey(_item))
									{
										_Flag|= NResourceManager.Instance.ItemFlags[_item];
									}
								}

								// 笔记:这里使用提示物品类型的类型!!!所以比较个可带回的flag值
								if((_Flag & 4)==0)
								{
									RoleExpeditionTeamPacket.RemoveItemEX(_Datas[i].SaveID,_Datas[i].Num);
									_Datas.Remove(_Datas[i]);
									i--;
								}
							}
						}
						else
						{
							// Symbols missing from the static table are returned to the warehouse
							// without any cache entry or flag check.
							AddSaveData(_Datas[i].SaveID,_Datas[i].Num);
						}
					}
				}
			}
		}
	}
	#endregion
	
	#region 属性变化时的方法
	/// <summary>  
	/// 变化时修改值
	/// </summary>  
	/// <param name="Num">一串包含[RolePropTpye=**;Value=****;]的数据</param>
	public void UpProperty(string _Data)
	{
		// 拆分
		int _Start = 0;
		// Collects the text between each '[' and the next ']'. For example,
		// "[RolePropTpye=IPT_TAX;Value=5][RolePropTpye=IPT_GATHER;Value=2]" yields two pieces.
		List<string> _SplitStrings = new List<string>();
		while(_Start < _Data.Length)
		{
			int _FirstIndex = _Data.IndexOf("[",_Start);
			int _SecondIndex = _Data.IndexOf("]",_Start);
			if(_SecondIndex> _FirstIndex)
			{
				_SplitStrings.Add(_Data.Substring(_FirstIndex+1,_SecondIndex - _FirstIndex-1));
			}
			// Moves past the ']' just read. The check below stops once either bracket is no longer
			// found.
			_Start = _SecondIndex+1;
			// 如果有一个不合法的就退出
			if(_FirstIndex<0||_SecondIndex<0)
			{
				break;
			}
		}
		
		// 获取正确信息
		foreach (string _Split in _SplitStrings)
		{
			// A piece must split into exactly two ';' parts, each of the form key=value. A
			// trailing ';' gives three parts, so the piece is skipped. Only the right-hand sides
			// are used.
			string[] _RoleProp = _Split.Split(new char[1]{';'});
			if(_RoleProp.Length==2)
			{
				string[] _RoleType = _RoleProp[0].Split(new char[1]{'='});
				string[] _Value = _RoleProp[1].Split(new char[1]{'='});
				if(_RoleType.Length ==2 && _Value.Length==2)
				{
					// int.Parse throws FormatException if the value is not an integer.
					RewardProperty(_RoleType[1],int.Parse(_Value[1]));
				}
			}
		}
	}
	/// <summary>  
	/// 改变数据
	/// </summary>  
	/// <param name="Num">改变的属性名称和值</param>
	public void RewardProperty(string  _Tpye,int _Value)
	{
		// Does nothing while m_PropDic is null. Otherwise it sets the value (rather than adding to
		// it) and creates the entry if needed.
		if(m_PropDic!=null)
		{
			// 修改数值
			if(m_PropDic.ContainsKey(_Tpye))
			{
				m_PropDic[_Tpye].Value = _Value;
			}
			else
			{
				NPropSaveData _PropData = new NPropSaveData();
				_PropData.PropTpye = _Tpye;
				_PropData.Value = _Value;
				m_PropDic.Add(_Tpye,_PropData);
			}
			
			// 检查属性 需要发送消息的属性给予消息
			CheckProperty(_Tpye);
		}
	}


	#endregion
	#region 角色属性
	/// <summary>  
	/// 检查属性
	/// </summary>  
	/// <remarks>  
	/// 用来缓存需要发送消息的属性 
	/// </remarks>  
	protected void CheckProperty(string _Tpye)
	{
		// Of all the properties, only IPT_VIEWRANGE and IPT_MOVECOST post a frame message, and
		// each message carries the property's new value.
		RolePropTpye _Prop = (RolePropTpye)Enum.Parse(typeof(RolePropTpye), _Tpye);
		
		switch (_Prop)
		{
		case RolePropTpye.IPT_PROFITONTIME:
			break;
		case RolePropTpye.IPT_PROFITOFFTIME:
			break;
		case RolePropTpye.IPT_TAX:
			break;
		case RolePropTpye.IPT_TAXCD:
			break;
		case RolePropTpye.IPT_GATHER:
			break;
		case RolePropTpye.IPT_GATHERCD:
			break;
		case RolePropTpye.IPT_BAGSIZE:
			break;
		case RolePropTpye.IPT_TEAMNUM:
			break;
		case RolePropTpye.IPT_VIEWRANGE:
			NFrame.AddMessage(61201,RoleKey,"NO_ALL",this.m_PropDic[_Tpye].Value,0,null);
			break;
		case RolePropTpye.IPT_MOVECOST:
			NFrame.AddMessage(61200,RoleKey,"NO_ALL",this.m_PropDic[_Tpye].Value,0,null);
			break;
		case RolePropTpye.IPT_WORKERMAX:
			break;
		case RolePropTpye.IPT_RELIFERATIO:
			break;
			
		default:
			break;
		}
	}
	/// <summary>  
	/// 获得角色属性
	/// </summary>  
	/// <param name="Num">属性名字</param>
	public NPropSaveData GetProperty(string _Tpye)
	{
		// Returns the stored object itself rather than a copy, so changes to it show up in later
		// saves. Returns null when the name is absent.
		if(m_PropDic!=null)
		{
			if(m_PropDic.ContainsKey(_Tpye))
			{
				return  m_PropDic[_Tpye];
			}
		}
		return null;
	}
	/// <summary>  
	/// 重载 获得角色属性
	/// </summary>  
	/// <param name="Num">属性名字</param>
	public NPropSaveData GetProperty(RolePropTpye _Tpye)
	{
		if(m_PropDic!=null)
		{
			// The enum overload looks the property up by its name, the same key InitDefaultData
			// used.
			if(m_PropDic.ContainsKey(_Tpye.ToString()))
			{
				return  m_PropDic[_Tpye.ToString()];
			}
		}
		return null;
	}
	#endregion
	#region 地图方法
	/// <summary>  
	/// 存入地图信息
	/// </summary>  
	/// <param name="Num"></param>
	public void AddSaveMapDataInfo(string MapSymbol)
	{
		// 这里存储方式不太对可能会有问题!!!!
		string _SaveTime = System.DateTime.Now.ToString();

		// Always builds a new record with the current time, so a map saved again overwrites its
		// previous time. Nothing is stored while m_MapSaveData is null.
		NMapInfoSaveData _NewSave  = new NMapInfoSaveData();
		_NewSave.MapSymbol = MapSymbol;
		_NewSave.SaveTime = _SaveTime;
		if(m_MapSaveData!=null)
		{
			if(m_MapSaveData.ContainsKey(MapSymbol))
			{

				m_MapSaveData[MapSymbol] = _NewSave;
			}
			else
			{
				m_MapSaveData.Add(MapSymbol,_NewSave);
			}
		}
	}
	/// <summary>  
	/// 获得上次保存时间
	/// </summary>  
	/// <param name="Num"></param>
	public int GetSaveDeltaTime(string MapSymbol)
	{
		if(m_MapSaveData!=null)
		{
			if(m_MapSaveData.ContainsKey(MapSymbol))
			{
				string _SaveTime = m_MapSaveData[MapSymbol].SaveTime;
				DateTime _Stime = DateTime.Parse(_SaveTime);

				int _Detail = DateTime.Now.Minute - _Stime.Minute;
			}
		}
		return -1;
	}
	#endregion
	/// <summary>  
	/// 算出超出的部分.
	/// </summary>  
	/// <param name="Num"></param>
	/// <remarks>  
	/// 提取队友组成时的设置
	/// </remarks>  
	public int GetSurplusData(string _Symbol)
	{
		
		// Returns the warehouse count minus the count the team takes, clamped at zero: 10 stored
		// and 4 taken give 6, and 3 stored and 5 taken give 0. A missing symbol counts as 0.
		int _TeamCount = 0;		int _StorageCount = 0;
		
		if(m_Warehouse!=null)
		{
			if(m_Warehouse.ContainsKey(_Symbol))
			{
				_StorageCount = m_Warehouse[_Symbol].Num;
			}
		}
		if(ExpeditionTeam!=null)
		{
			if(ExpeditionTeam.TakingDatas.ContainsKey(_Symbol))
			{
				_TeamCount = ExpeditionTeam.TakingDatas[_Symbol].Num;
			}
		}

		return Mathf.Max(0,_StorageCount - _TeamCount);

	}
	/// <summary>  
	/// 获取物品列表
	/// </summary>  
	/// <param name="Num">EFlag</param>
	public List<NSaveInfoData> GetItems(ItemFlag _Eflag)
	{
		
		// 枚举计算出的数值, 
		// 和1，2，4,8,16.. 其他的标志如果符合就加入到列表.
		int _Flag = 1<<(int)_Eflag;


		List<NSaveInfoData> _Items = new List<NSaveInfoData>();
		if(NResourceManager.Instance!=null&&NResourceManager.Instance.ItemStaticDic!=null )
		{
			// Warehouse entries missing from the static item table are skipped. m_Warehouse must
			// not be null.
			foreach (NSaveInfoData _Data in m_Warehouse.Values)
			{
				if(NResourceManager.Instance.ItemStaticDic.ContainsKey(_Data.SaveID))
				{
					NItemData _Item = NResourceManager.Instance.ItemStaticDic[_Data.SaveID];
					
					string[] _FlagString = _Item.flag.Split(new char[1]{';'});
					int _ItemFlag = 0;
					foreach (string _item in _FlagString)
					{
						if(NResourceManager.Instance.ItemFlags.ContainsKey(_item))
						{
							_ItemFlag|= NResourceManager.Instance.ItemFlags[_item];
						}
					}
					
					if((_Flag &_ItemFlag)!=0)
					{
						_Items.Add(_Data);
					}
				}
			}
		}
		return _Items;
	}
	/// <summary>  
	/// 战斗队伍死亡回来时的行为
	/// </summary>  
	/// <remarks>  
	/// 回到城内时data中应活下来的物品
	/// </remarks>  
	public void TeamDeadBackFortress(bool _NoMovePower)
	{
		m_BackType = _NoMovePower?2:1;
		
		if(RoleExpeditionTeamPacket!=null)
		{
			// Copies the packet's hero list, then moves every hero into m_DeathHeroDic, adding to
			// an existing count or creating an entry, and removes it from the packet. Heroes are
			// left untouched while m_DeathHeroDic is null.
			List<NHeroBaseData> _Datas = new List<NHeroBaseData>(RoleExpeditionTeamPacket.TakeHero.Values);

			// 英雄
			if(_Datas!=null)
			{				
				for(int i =0; i< _Datas.Count;i++)
				{
					//如果英雄列表中有英雄就把英雄移入死亡列表
					if(m_DeathHeroDic!=null)
					{
						if(m_DeathHeroDic.ContainsKey(_Datas[i].m_DataSource.hero_symbol))
						{
							m_DeathHeroDic[_Datas[i].m_DataSource.hero_symbol].Num += _Datas[i].m_Count;
							RoleExpeditionTeamPacket.RemoveHero(_Datas[i].m_DataSource.hero_symbol,_Datas[i].m_Count);
							_Datas.Remove(_Datas[i]);
							i--;
						}
						else
						{
							NSaveInfoData _New = new NSaveInfoData();
							_New.SaveID = _Datas[i].m_DataSource.hero_symbol;
							_New.Num = _Datas[i].m_Count;
							m_DeathHeroDic.Add(_New.SaveID ,_New);
							RoleExpeditionTeamPacket.RemoveHero(_Datas[i].m_DataSource.hero_symbol,_Datas[i].m_Count);
							_Datas.Remove(_Datas[i]);
							i--;
						}
					}
				}
			}

			// 道具
			List<NBaseItem> _Items = new List<NBaseItem>(RoleExpeditionTeamPacket.m_Items.Values);
			// Builds each item's flag mask as in ExpeditionTeamBackFortress, then removes from the
			// packet every item whose mask lacks the 16 bit. Items that have it stay.
			if(_Items!=null)
			{				
				for(int i =0; i< _Items.Count;i++)
				{
					string[] _FlagString = _Items[i].m_DataSource.flag.Split(new char[1]{';'});
					int _ItemFlag = 0;
					foreach (string _item in _FlagString)
					{
						// NResourceManager.Instance is not null-checked in this loop.
						if(NResourceManager.Instance.ItemFlags.ContainsKey(_item))
						{
							_ItemFlag|= NResourceManager.Instance.ItemFlags[_item];
						}
					}
					
					// 笔记:这里不是可以使用提示物品类型的类型!!!所以比较个死亡可带回的flag值
					if((_ItemFlag & 16)==0)
					{
						RoleExpeditionTeamPacket.RemoveItemEX(_Items[i].m_DataSource.item_symbol,_Items[i].m_Count);
						_Items.Remove(_Items[i]);
						i--;
					}
				}

			}
		}

	}
	/// <summary>  
	/// 添加死亡英雄
	/// </summary>  
	/// <param name="Num">添加死亡英雄</param>
	public bool AddDeadHero(string _HeroSymbol,int _Count)
	{
		// Rejects a non-positive count or an empty symbol and returns false. Otherwise it adds to
		// an existing entry or creates one.
		if( _Count <= 0 ||string.IsNullOrEmpty(_HeroSymbol))
		{
			return false;
		}

		if(m_DeathHeroDic.ContainsKey(_HeroSymbol))
		{
			m_DeathHeroDic[_HeroSymbol].Num+=_Count;
		}
		else
		{
			NSaveInfoData _Data = new NSaveInfoData();
			_Data.SaveID = _HeroSymbol;
			_Data.Num = _Count;
			m_DeathHeroDic.Add(_Data.SaveID,_Data);
		}
		return true;
	}
	/// <summary>  
	/// 复活英雄
	/// </summary>  
	public bool ReliveHero(string _HeroSymbol,int _Count)
	{
		if( _Count <= 0 ||string.IsNullOrEmpty(_HeroSymbol))
		{
			return false;
		}
		
		if(m_DeathHeroDic.ContainsKey(_HeroSymbol))
		{
			// Refuses when fewer heroes are dead than asked: with 2 dead, reviving 3 returns false
			// and changes nothing.
			if(m_DeathHeroDic[_HeroSymbol].Num - _Count<0)
				return false;


			m_DeathHeroDic[_HeroSymbol].Num -= _Count;
			// Revived heroes are added to the warehouse under the hero symbol.
			AddSaveData(_HeroSymbol,_Count);

			// Entries that reach zero are removed, so GetDeadHeroCount returns 0 both for unknown
			// heroes and for fully revived ones.
			if(m_DeathHeroDic[_HeroSymbol].Num == 0)
			{
				m_DeathHeroDic.Remove(_HeroSymbol);
			}
			return true;
		}
		return false;
	}
	/// <summary>  
	/// 移除死亡英雄永久移除
	/// </summary>  
	public bool RemoveDeadHero(string _HeroSymbol,int _Count)
	{
		if( _Count <= 0 ||string.IsNullOrEmpty(_HeroSymbol))
		{
			return false;
		}
		
		if(m_DeathHeroDic.ContainsKey(_HeroSymbol))
		{
			// Same bounds rule as ReliveHero, but the heroes are not returned to the warehouse.
			if(m_DeathHeroDic[_HeroSymbol].Num - _Count<0)
				return false;
			m_DeathHeroDic[_HeroSymbol].Num -= _Count;
			if(m_DeathHeroDic[_HeroSymbol].Num == 0)
			{
				m_DeathHeroDic.Remove(_HeroSymbol);
			}
			return true;
		}
		return false;
	}
	/// <summary>  
	/// 获得死亡英雄数量
	/// </summary>  
	/// <param name="Num">英雄Symbol</param>
	public int GetDeadHeroCount(string _HeroSymbol)
	{
		if(string.IsNullOrEmpty(_HeroSymbol))
		{
			return 0;
		}
		// Missing and empty symbols both give 0 rather than an error.
		if(!m_DeathHeroDic.ContainsKey(_HeroSymbol))
		{
			return 0;
		}
		return m_DeathHeroDic[_HeroSymbol].Num;
	}
	#region 类
	/// <summary>
	/// 战斗队伍
	/// </summary>
	public class ExpeditionTeamData
	{
		/// <summary>
		/// Maps each symbol to the count the team carries. It is filled by AddData, emptied by
		/// RemoveData, and read by the leave and return methods above.
		/// </summary>
		public Dictionary<string, NSaveInfoData> TakingDatas = new Dictionary<string, NSaveInfoData>();
		
		public ExpeditionTeamData()
		{
			if(TakingDatas == null)
			{
				TakingDatas = new Dictionary<string, NSaveInfoData>();
			}
		}

		// 添加数据
		public void AddData(string _Symbol,int Count)
		{
			// Ignores empty symbols and counts of zero or less. Otherwise it adds to an existing
			// entry or creates one.
			if(!string.IsNullOrEmpty(_Symbol)&&Count>0)
			{
				if(TakingDatas.ContainsKey(_Symbol))
				{
					TakingDatas[_Symbol].Num +=Count;
				}
				else
				{
					NSaveInfoData _Data = new NSaveInfoData();
					_Data.SaveID = _Symbol;
					_Data.Num = Count;
					TakingDatas.Add(_Symbol,_Data);
				}
			}
		}

		// 移出数据 设置不会出现负数
		public void RemoveData(string _Symbol,int Count)
		{
			if(!string.IsNullOrEmpty(_Symbol))
			{
				if(TakingDatas.ContainsKey(_Symbol))
				{
					// The entry is removed when the result would be zero or less: 3 minus 5
					// removes it instead of leaving -2.
					if(TakingDatas[_Symbol].Num -Count<=0)
					{
						TakingDatas.Remove(_Symbol);
					}
					else
					{
						TakingDatas[_Symbol].Num -=Count;
					}
				}
			}
		}
	}
	#endregion
}
