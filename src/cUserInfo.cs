/*
 * Holds an account code, a character code and a nickname, all replaced together by Set.
 */
using UnityEngine;

public class cUserInfo : MonoBehaviour
{
	public int accountCode;
	public int charCode;
	public string nickname;


	public void Set(int accountcode, int charcode, string nick)
	{
		accountCode = accountcode;
		charCode = charcode;
		nickname = nick;
	}
}
