using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby's pet list: keeps NetworkConnector.petInfo in display order and holds the pet
/// icon textures, each named after the pet item's Icon.
/// </summary>
public class NGUI_PetItems : MonoBehaviour
{
    static NGUI_PetItems sThis;
    public UITexture[] m_baseTex;

    void Awake()
    {
        sThis = this;
    }

    /// <summary>
    /// Orders the pets by item id, then pet code, and puts the equipped pet first.
    /// </summary>
    public static void SortPet()
    {
        List<NetworkConnector.PetInfo> pets = NetworkConnector.petInfo;
        pets.Sort(delegate (NetworkConnector.PetInfo x, NetworkConnector.PetInfo y)
        {
            int c = x.ItemId.CompareTo(y.ItemId);
            return c != 0 ? c : x.PetCode.CompareTo(y.PetCode);
        });
        if (NetworkConnector.characterInfo == null) return;
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].PetCode == NetworkConnector.characterInfo.EquipPet)
            {
                NetworkConnector.PetInfo eq = pets[i];
                pets.RemoveAt(i);
                pets.Insert(0, eq);
                break;
            }
        }
    }

    /// <summary>
    /// The icon texture named iconName, or null when there is none.
    /// </summary>
    public static UITexture GetPetIcon(string iconName)
    {
        if (sThis == null || sThis.m_baseTex == null) return null;
        for (int i = 0; i < sThis.m_baseTex.Length; ++i)
        {
            if (sThis.m_baseTex[i] != null && sThis.m_baseTex[i].name == iconName)
                return sThis.m_baseTex[i];
        }
        return null;
    }
}
