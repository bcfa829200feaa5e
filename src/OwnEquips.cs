using UnityEngine;
using System.Collections;

public class OwnEquips : MonoBehaviour
{
    public int index;
    public string[] debug_Equips;
    public string[] debug_Invens;

    void Awake()
    {
        
    }
    /// <summary>
    /// Each wait depends on the one before. Connect() is only called once Connection exists, and it
    /// is retried every frame until it returns true.
    /// </summary>
    IEnumerator InsertMyEquips()
    {
        //디비 연결 객체가 생길 때까지 대기
        while (DB.Connection == null)
            yield return null;
        //디비 연결 완료될때까지 대기
        while(!DB.Connection.Connect())
            yield return null;
        //디비 테이블이 만들어질 때까지 대기
        while (!DB.isCreateTables)
            yield return null;
    }
}
