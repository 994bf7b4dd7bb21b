/*
 * Action step event that restyles a character when it fires. Depending on m_OnlySwitchTexture, it
 * either replaces the main texture on each renderer's material or replaces the material outright,
 * and then turns the listed objects on and off. Skinned and plain mesh renderers have separate
 * material and texture lists, each paired with its renderers by index. When a list is shorter than
 * its renderer array, the last entry is reused for the remaining renderers. Null renderers and
 * null entries are skipped, and a missing or empty list leaves that renderer group untouched.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class TPAction_StepEvent_ChangeMaterialAndMesh : NAStepEvent
{
    /// <summary>
    /// 是否只是交换贴图
    /// </summary>
    public bool m_OnlySwitchTexture = false;
    /// <summary>
    /// Paired by index with m_MaterialsForSkin or m_TexturesForSkin, which may be shorter than this
    /// array.
    /// </summary>
    public SkinnedMeshRenderer[] m_SkinnedRenderers;
    public Material[] m_MaterialsForSkin;
    public Texture[] m_TexturesForSkin;
    public MeshRenderer[] m_MeshRenderers;
    public Material[] m_MaterialsForMesh;
    public Texture[] m_TexturesForMesh;
    public GameObject[] m_ActiveGO;
    public GameObject[] m_DisActiveGO;
    protected override void Start()
    {
        base.Start();
    }
    public override void Do()
    {
        base.Do();
        if (m_OnlySwitchTexture)
        {
            SwitchTexture();
        }
        else//变更材质球
        {
            SwitchMaterial();
        }
        // Object toggling runs in both modes, after the renderer changes.
        SetObjects();
    }
    void SwitchTexture()
    {
        if (m_SkinnedRenderers != null && m_SkinnedRenderers.Length > 0 && m_TexturesForSkin != null && m_TexturesForSkin.Length > 0)
        {
            int FinderMaxIndexForMats = m_TexturesForSkin.Length;
            for (int i = 0, imax = m_SkinnedRenderers.Length; i < imax; ++i)
            {
                // The index is clamped to the last entry: with 3 renderers and 2 textures,
                // renderers 0 and 1 get textures 0 and 1, and renderer 2 reuses texture 1.
                int FinderIndex = i;
                if (FinderIndex >= FinderMaxIndexForMats)
                {
                    FinderIndex = FinderMaxIndexForMats - 1;
                }
                if (m_SkinnedRenderers[i] != null && m_TexturesForSkin[FinderIndex] != null)
                {
                    // Reading .material gives this renderer its own material instance, so other
                    // renderers sharing the material keep their texture.
                    m_SkinnedRenderers[i].material.mainTexture = m_TexturesForSkin[FinderIndex];
                }
            }
        }
        if (m_MeshRenderers != null && m_MeshRenderers.Length > 0 && m_TexturesForMesh != null && m_TexturesForMesh.Length > 0)
        {
            int FinderMaxIndex = m_TexturesForMesh.Length;
            for (int i = 0, imax = m_MeshRenderers.Length; i < imax; ++i)
            {
                int FinderIndex = i;
                if (FinderIndex >= FinderMaxIndex)
                {
                    FinderIndex = FinderMaxIndex - 1;
                }
                if (m_MeshRenderers[i] != null && m_TexturesForMesh[FinderIndex] != null)
                {
                    m_MeshRenderers[i].material.mainTexture = m_TexturesForMesh[FinderIndex];
                }
            }
        }
    }
    void SwitchMaterial()
    {
        if (m_SkinnedRenderers != null && m_SkinnedRenderers.Length > 0 && m_MaterialsForSkin != null && m_MaterialsForSkin.Length > 0)
        {
            int FinderMaxIndexForMats = m_MaterialsForSkin.Length;
            for (int i = 0, imax = m_SkinnedRenderers.Length; i < imax; ++i)
            {
                // Same clamping as the texture path: extra renderers reuse the last material.
                int FinderIndex = i;
                if (FinderIndex >= FinderMaxIndexForMats)
                {
                    FinderIndex = FinderMaxIndexForMats - 1;
                }
                if (m_SkinnedRenderers[i] != null && m_MaterialsForSkin[FinderIndex] != null)
                {
                    m_SkinnedRenderers[i].material = m_MaterialsForSkin[FinderIndex];
                }
            }
        }
        if (m_MeshRenderers != null && m_MeshRenderers.Length > 0 && m_MaterialsForMesh != null && m_MaterialsForMesh.Length > 0)
        {
            int FinderMaxIndex = m_MaterialsForMesh.Length;
            for (int i = 0, imax = m_MeshRenderers.Length; i < imax; ++i)
            {
                int FinderIndex = i;
                if (FinderIndex >= FinderMaxIndex)
                {
                    FinderIndex = FinderMaxIndex - 1;
                }
                if (m_MeshRenderers[i] != null && m_MaterialsForMesh[FinderIndex] != null)
                {
                    m_MeshRenderers[i].material = m_MaterialsForMesh[FinderIndex];
                }
            }
        }
    }
    /// <summary>
    /// Activation runs before deactivation, so an object listed in both lists ends up inactive.
    /// </summary>
    void SetObjects()
    {
        if (m_ActiveGO != null)
        {
            foreach (GameObject item in m_ActiveGO)
            {
                if (item != null)
                {
                    item.SetActive(true);
                }
            }
        }
        if (m_DisActiveGO != null)
        {
            foreach (GameObject item in m_DisActiveGO)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
        }
    }
}
