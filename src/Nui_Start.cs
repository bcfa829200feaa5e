/*
 * Starts a coroutine on Awake that yields each frame until NetworkConnector.Instance exists, then
 * ends.
 */
using UnityEngine;
using System.Collections;

public class nui_Start : MonoBehaviour
{
    void Awake()
    {
        StartCoroutine(Awake_post());
    }

    IEnumerator Awake_post()
    {
        // 서버 커넥터가 생기기 전까지는 기다려라.
        while (NetworkConnector.Instance == null)
        {
            yield return null;
    	}
    }
}
