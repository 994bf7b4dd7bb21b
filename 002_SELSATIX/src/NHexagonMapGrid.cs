/*
 * A hexagon map cell that knows the offset coordinates of its six neighbours, owns the lights on
 * its edges, and turns a target cell's position into a direction. Init fills the neighbour table,
 * gathers and lights the child lights, then hides the cell. CloseLight and ReadLightState turn
 * edge lights off, with the centre light following once every edge is off, while getLightState
 * writes the edge states back as text. GetMoveTpye uses the neighbour table and the map manager's
 * DataController to pick a direction, and a click forwards the cell to HeroMove.
 */
using System.Collections.Generic;

public class NHexagonMapGrid : NMapGrid
{
    /// <summary>
    /// Neighbour coordinates keyed by direction, filled in Init.
    /// </summary>
    public System.Collections.Generic.Dictionary<NHexagonMapData.MapNearGridTpye, NHexagonMapData.NearGridData> Datas;
    /// <summary>
    /// Becomes true when the last edge light is closed; nothing here sets it back.
    /// </summary>
    public bool AllLighitTurnOff;
    public System.Collections.Generic.Dictionary<NHexagonMapData.MapNearGridTpye, NHexagonMapLight> m_SideLight;
    public NHexagonMapLight m_RadiateLight;
    /// <summary>
    /// Number of edge lights turned off through CloseLight; each edge counts once because lights
    /// that are already dark are skipped.
    /// </summary>
    private int CloseLightNum;
    
    public NHexagonMapGrid()
    {
    }

    /// <summary>
    /// Neighbours depend on whether column X is even or odd. For an even column, cell (2,5) gets
    /// A=(3,5) and RA=(3,4); for an odd column, cell (3,5) gets A=(4,6) and RA=(4,5); B and RB are
    /// always (X,Y+1) and (X,Y-1). Edge cells get coordinates outside the map, such as negative
    /// ones, and these are stored anyway. A second Init on the same cell makes Datas.Add throw
    /// because the existing table is kept.
    /// </summary>
    public override void Init(int _X, int _Y)
    {
		
	    base.Init(_X, _Y);
	    if (this.Datas == null)
	    {
		    this.Datas = new Dictionary<NHexagonMapData.MapNearGridTpye, NHexagonMapData.NearGridData>();
		    this.Datas.Clear();
	    }
	    if (this.m_SideLight == null)
	    {
		    this.m_SideLight = new Dictionary<NHexagonMapData.MapNearGridTpye, NHexagonMapLight>();
	    }
	    for (int cnt = 0; cnt < 6; ++cnt)
	    {
		    NHexagonMapData.NearGridData tmpData=new NHexagonMapData.NearGridData();
		    if(this.X%2==0)
		    {
			    switch(cnt)
			    {
                    case 0:
                         tmpData.Tpye=NHexagonMapData.MapNearGridTpye.ADir;
						 tmpData.X=X+1;
						 tmpData.Y=Y;
						break;
                case 1:
                         tmpData.Tpye=NHexagonMapData.MapNearGridTpye.BDir;
                        tmpData.X = X;
                        tmpData.Y = Y + 1;
						break;
					
				case 2:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.CDir;
                        tmpData.X = X - 1;
                        tmpData.Y = Y;
						break;
				case 3:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.RADir;
                        tmpData.X = X + 1;
                        tmpData.Y = Y - 1;
						break;
				case 4:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.RBDir;
                        tmpData.X = X;
                        tmpData.Y = Y - 1;
						break;
				case 5:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.RCDir;
                        tmpData.X = X - 1;
                        tmpData.Y = Y - 1;
						break;
			    }
		    }
		    else
		    {
			    switch(cnt)
			    {
				case 0:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.ADir;
                        tmpData.X = X + 1;
                        tmpData.Y = Y + 1;
						break;
				case 1:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.BDir;
                        tmpData.X = X;
                        tmpData.Y = Y + 1;
						break;
					
				case 2:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.CDir;
                        tmpData.X = X - 1;
                        tmpData.Y = Y + 1;
						break;
				case 3:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.RADir;
                        tmpData.X = X + 1;
                        tmpData.Y = Y;
						break;
				case 4:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.RBDir;
                        tmpData.X = X;
                        tmpData.Y = Y - 1;
						break;
				case 5:
						tmpData.Tpye = NHexagonMapData.MapNearGridTpye.RCDir;
                        tmpData.X = X - 1;
                        tmpData.Y = Y;
						break;
			    }
		    }
		    
			    this.Datas.Add(tmpData.Tpye, tmpData);
		    
	    }
	    this.InitLightData();
	    // The cell ends hidden; something else must activate it before it is seen or clicked.
	    gameObject.SetActive(false);
    }
    
    
    
    /// <summary>
    /// Searches children including inactive ones, switches every light on, and sorts them: a light
    /// with type None becomes the centre light (the last one found if there are several), each
    /// other light becomes the edge light for its direction, and two lights with one direction make
    /// Add throw.
    /// </summary>
    private void InitLightData()
    {
        NHexagonMapLight[] tmpL = this.GetComponentsInChildren<NHexagonMapLight>(true);
        foreach (NHexagonMapLight light in tmpL)
        {
            light.TurnOnLight();
            if (light.LightTpye==NHexagonMapData.MapNearGridTpye.None)
            {
                m_RadiateLight = light;
            }
            else
            {
                this.m_SideLight.Add(light.LightTpye, light);
            }
        }
    }
    
    
    /// <summary>
    /// Unknown directions and lights already off are ignored, so CloseLightNum counts distinct
    /// edges. With six edge lights, the sixth distinct close also turns off the centre light and
    /// sets AllLighitTurnOff.
    /// </summary>
    public void CloseLight(NHexagonMapData.MapNearGridTpye Tpye)
    {  
        if (this.m_SideLight != null && this.m_SideLight.ContainsKey(Tpye))
        {
            if (this.m_SideLight[Tpye].Lighting == false)
            {
                return;
            }
            this.m_SideLight[Tpye].TurnOffLight();
            ++this.CloseLightNum;
            if (this.CloseLightNum >= this.m_SideLight.Count)
            {
                if (m_RadiateLight != null)
                {
                    this.m_RadiateLight.TurnOffLight();
                }
                this.AllLighitTurnOff = true;
            }
        }
    }
    
    /// <summary>
    /// Writes one "direction=state;" entry per edge light, with the direction as its enum integer
    /// and 1 for lit or 0 for dark, e.g. "0=1;1=0;"; the order follows the dictionary's
    /// enumeration.
    /// </summary>
    public string getLightState()
    {
        string resoult = string.Empty;
        foreach (KeyValuePair<NHexagonMapData.MapNearGridTpye, NHexagonMapLight> temp in this.m_SideLight)
        {
            int tmp = (int)temp.Key;
            int val = 0;
            if (temp.Value.Lighting)
            {
                val = 1;
            }
            resoult=resoult+tmp.ToString()+"="+val.ToString()+";";
        }
        return resoult;
    }
    
    /// <summary>
    /// Reads the format written by getLightState. Only entries with state 0 act, through
    /// CloseLight; state 1 leaves the light as Init lit it, so this cannot relight anything. Empty
    /// segments, such as the one after the trailing ';', are skipped, and a non-numeric part makes
    /// int.Parse throw.
    /// </summary>
    public void ReadLightState(string _data)
    {
        if (!string.IsNullOrEmpty(_data))
        {
            string[] splitdata = _data.Split(new char[] { ';' }); 
            foreach (string tmp in splitdata)
            {
                if (!string.IsNullOrEmpty(tmp))
                {
                    string[] splitValue = tmp.Split(new char[] { '=' }); 
                    if (splitValue.Length == 2)
                    {
                        NHexagonMapData.MapNearGridTpye tmpT=(NHexagonMapData.MapNearGridTpye)int.Parse(splitValue[0]);
                        int val =int.Parse(splitValue[1]);
                        if (val == 0)
                        {
                            this.CloseLight(tmpT);
                        }
                    }
                    

                }
            }
        }
    }


/// <summary>
/// Picks the direction from this cell to another by the angle between the direction vector and this
/// cell's right axis, which Acos keeps between 0 and 180 degrees, and by the sign of the y
/// difference. A target above gives A, B or C for 0-60, 60-120 and 120-180 degrees, and a target
/// below gives RA, RB or RC. A null cell, or an angle that matches no range, gives None.
/// </summary>
public NHexagonMapData.MapNearGridTpye GetMoveTpye(NMapGrid Gird)
{
    if (Gird != null)
    {
        UnityEngine.Vector3 targetDir = (Gird.transform.position - this.transform.position).normalized;
        
        float dotProduct = UnityEngine.Vector3.Dot(targetDir, this.transform.right);
        
        float angleInDegrees = UnityEngine.Mathf.Acos(dotProduct) * UnityEngine.Mathf.Rad2Deg;
        
        float dis_y = (Gird.transform.position.y - this.transform.position.y);
        if (dis_y > 0)
        {
            if (angleInDegrees >= 0 && angleInDegrees < 60)
            {
                return NHexagonMapData.MapNearGridTpye.ADir;

            }
            else if (angleInDegrees >= 60 && angleInDegrees < 120)
            {
                return NHexagonMapData.MapNearGridTpye.BDir;

            }
            else if (angleInDegrees >= 120 && angleInDegrees <= 180)
            {
                return NHexagonMapData.MapNearGridTpye.CDir;

            }
        }
        else if (dis_y == 0)
        {
           
            // Only an exactly equal y takes this path, and level targets never give B or RB. For
            // 0-60 degrees A is used if the manager holds a cell at that neighbour's key, else RA;
            // for 120-180 degrees C is tried, then RC. A 60-120 angle, or no cell at either key,
            // returns None; so does a target at this cell's own position, where the zero vector
            // gives a dot product of 0 and an angle of 90. Without a map manager instance the
            // method also ends with None.
            NHexagonMapData.MapNearGridTpye resoult= NHexagonMapData.MapNearGridTpye.None;

            if(NHexagonMapManager.Instance!=null)
            {
                if (angleInDegrees >= 0 && angleInDegrees < 60)
                {
                    NHexagonMapData.NearGridData data= this.Datas[NHexagonMapData.MapNearGridTpye.ADir];
                    NHexagonMapGrid tmp= NHexagonMapManager.Instance.DataController[data.Key];
                    if (tmp != null)
                    {
                        resoult = NHexagonMapData.MapNearGridTpye.ADir;
                    }
                    else
                    {
                        data = this.Datas[NHexagonMapData.MapNearGridTpye.RADir];
                        tmp = NHexagonMapManager.Instance.DataController[data.Key];
                        if (tmp != null)
                        {
                            resoult = NHexagonMapData.MapNearGridTpye.RADir;
                        }
                    }

                }
                else if (angleInDegrees >= 120 && angleInDegrees <= 180)
				{
					NHexagonMapData.NearGridData data = this.Datas[NHexagonMapData.MapNearGridTpye.CDir];
					NHexagonMapGrid tmp = NHexagonMapManager.Instance.DataController[data.Key];
					if (tmp != null)
					{
						resoult = NHexagonMapData.MapNearGridTpye.CDir;
					}
					else
					{
						data = this.Datas[NHexagonMapData.MapNearGridTpye.RCDir];
						tmp = NHexagonMapManager.Instance.DataController[data.Key];
						if (tmp != null)
						{
							resoult = NHexagonMapData.MapNearGridTpye.RCDir;
						}
					}

				}
				return resoult;
            }


        }
        else if (dis_y < 0)
        {
            if (angleInDegrees >= 0 && angleInDegrees < 60)
            {
                return NHexagonMapData.MapNearGridTpye.RADir;

            }
            else if (angleInDegrees >= 60 && angleInDegrees < 120)
            {
                return NHexagonMapData.MapNearGridTpye.RBDir;

            }
            else if (angleInDegrees >= 120 && angleInDegrees <= 180)
            {
                return NHexagonMapData.MapNearGridTpye.RCDir;

            }
        }
    }

    return NHexagonMapData.MapNearGridTpye.None;
}
    /// <summary>
    /// A click asks the map manager to move the hero to this cell, in the same way as the fog cell.
    /// </summary>
    public override void OnMapGirdClicked()
    {
        base.OnMapGirdClicked();
        if (NHexagonMapManager.Instance != null)
        {
            NHexagonMapManager.Instance.HeroMove(this);
        }
    }
    
}
