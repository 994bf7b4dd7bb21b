/*
 * Map cell that stores its X and Y and builds a text key from them; for example, (3,-2) gives
 * "3:-2".
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class NMapGrid : MonoBehaviour
{
    public int X;
    public int Y;

    private float PressTime;

    private float clickTimeLength = 0.5f;

    public virtual void Init(int _X, int _Y)
    {
        X = _X;
        Y = _Y;
    }

    public string Key
    {
        get { return X + ":" + Y; }
    }

    public virtual void OnMapGirdClicked()
    {
        
    }
}
