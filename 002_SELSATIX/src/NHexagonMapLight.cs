using Norribex;
using UnityEngine;
using SELSATIX.U3D.Frame;

/// <summary>
/// LightState matches the GameObject's active flag only when changed through these two methods.
/// </summary>
public class NHexagonMapLight : MonoBehaviour
{
    public NHexagonMapData.MapNearGridTpye LightTpye;
    private bool LightState;

    public bool Lighting
    {
        get { return LightState; }
    }

    public void TurnOffLight()
    {
        gameObject.SetActive(false);
        LightState = false;
    }

    public void TurnOnLight()
    {
        gameObject.SetActive(true);
        LightState = true;
    }
}
