/*
 * On Awake, reads the saved selected item index (default 0) and replaces the mesh renderer's
 * materials with that skin's set.
 */
using UnityEngine;

public class GunSkinChanger : MonoBehaviour
{
    [System.Serializable]
    public struct Skin
    {
        public Material[] materials;
    }

    [SerializeField]private MeshRenderer meshrenderer;
    [SerializeField]private Skin[] skins;

    void Awake()
    {
        LoadPrefs();
    }

    void LoadPrefs()
    {
        int skinId=PlayerPrefs.GetInt("selectedItem",0);
        meshrenderer.materials=skins[skinId].materials;
    }
}
