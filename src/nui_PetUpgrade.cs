using UnityEngine;


using AlsaVik;
using AlsaVik.xUnityNetworkClient;
using DataBase;

public class nui_PetUpgrade : MonoBehaviour {
}
