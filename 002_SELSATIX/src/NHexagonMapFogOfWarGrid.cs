/// <summary>
/// A fog-of-war cell: a click asks the map manager singleton to move the hero to it, and
/// CloseFogGrid hides and destroys its GameObject.
/// </summary>
public class NHexagonMapFogOfWarGrid : NMapGrid
{
    public bool ColorChanged;
    
    public NHexagonMapFogOfWarGrid()
    {
    }
    
    public void CloseFogGrid()
    {
        base.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(base.gameObject);
    }
    
    public override void OnMapGirdClicked()
    {
        base.OnMapGirdClicked();
        if (NHexagonMapManager.Instance != null)
        {
            NHexagonMapManager.Instance.HeroMove(this);
        }
    }
}
