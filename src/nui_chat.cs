/*
 * Implements the lobby chat. nui_chat_button joins the chat room once, toggles the chat window and
 * sends the typed text on Return. nui_chat builds the window on its first Open, sends messages and
 * clears the input when the server echoes them back. InsertChat appends incoming messages to the
 * shared UITextList_chat paragraph list, and the window is then rebuilt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class nui_chat : MonoBehaviour
{
	public static nui_chat sThis = null;
	public static Transform sMat;
	static UILabel chatlist = null;
	static UILabel inputchat = null;
	static UITextList_chat textlist = null;
	static UIInput input = null;

	void Awake()
	{
		sThis = this;
	}
	
	public static bool isVisible()
	{
		if(sThis!=null && sMat!=null && sMat.gameObject.activeSelf)	return true;
		else														return false;
	}

	public static void Open()
	{
		if (sMat == null)
		{
			// The window is created from the cGUI.sThis.ui_chat prefab under the UI root only
			// while sMat is null; later opens reuse it.
			GameObject go = NGUITools.AddChild(Telrolin.GetUIRoot().gameObject, cGUI.sThis.ui_chat);
			sMat = go.transform;
		}
		chatlist = Telrolin.Find_UILabel(sMat, "ChatList", "Label");
		inputchat = Telrolin.Find_UILabel(sMat, "ChatBG", "InputChat");
		textlist = Telrolin.FindTransform(sMat, "ChatList").GetComponent<UITextList_chat>();
		input = Telrolin.FindTransform(sMat, "ChatBG", "ChatInputBox").GetComponent<UIInput>();
		// Requires sThis to be set, which Awake does; the rebuild waits one frame in Open_post.
		sThis.StartCoroutine(sThis.Open_post());
	}
	public IEnumerator Open_post()
	{
		yield return null;
		ReloadChat ();
		nui_chat_button.Show_ChatLast(false);
		
	}
	public static void ReloadChat()
	{
		if (sThis == null) return;
		textlist.Rebuild();
	}

	public void Close()
	{
		nui_chat_button.Show_ChatLast(true);
		Destroy(this.gameObject);
	}

	public void Press_SendChat()
	{
		if (inputchat.text.Length == 0)
			return;
		if (inputchat.text == "Input Chat here")
			return;

        // Outside the editor, messages containing %Notice are refused, since InsertChat renders
        // that marker as a highlighted notice.
        if(!Application.isEditor)
        {
            if(inputchat.text.IndexOf("%Notice") > -1)
                return;
        }

		NetworkConnector.SendSendRedisChatMessage(NetworkConnector.chatIdx, inputchat.text);
	}
	
	
	public static void RecvSendRedisChatMessage(List<NetworkConnector.ChatInfo> chat)
	{
		nui_chat_button.InsertChat(chat);
		// The input fields are cleared only after the server reply, and only once a window has
		// cached them.
		if (inputchat)
		{
			inputchat.text = string.Empty;
			input.value = string.Empty;
		}
	}
}

public class nui_chat_button : MonoBehaviour
{
	public static Transform sMat;

	static bool isInit = false;

	static int LastChat_index = 0;

	public static nui_chat_button sThis = null;

	void Awake()
	{
		sThis = this;
		// isInit is static, so the room join request goes out only once per run even if the button
		// is created again.
		if (!isInit)
		{
			NetworkConnector.SendInRedisChatRoom();
			isInit = true;
		}
	}

	public static bool isVisible()
	{
		if (sThis != null && sMat != null && sMat.gameObject.activeSelf) return true;
		else return false;
	}

	public void Press_btn()
	{
		if (nui_chat.isVisible())
		{
			nui_chat.sThis.Close();
		}
		else
		{
			nui_chat.Open();
		}
	}

	void Update()
	{
		if (nui_chat.sThis && nui_chat.isVisible() && Input.GetKeyDown(KeyCode.Return))
		{
			nui_chat.sThis.Press_SendChat();
		}
	}

	public static void InsertChat(List<NetworkConnector.ChatInfo> chat)
	{
		for (int i = 0; i < chat.Count; i++)
		{
			UITextList_chat.Paragraph para = new UITextList_chat.Paragraph();
			if (chat[i].message.IndexOf("%Notice") > -1)
			{
				// Notices lose the marker and are wrapped in NGUI colour tags ([00ffff] ... [-]);
				// other lines read "[nickname] message", e.g. "[nick] hi".
				para.text = "[00ffff]" + chat[i].message.Replace("%Notice", string.Empty) + "[-]";
			}
			else
			{
				para.text = "[" + chat[i].nickname + "] " + chat[i].message;
			}
			
			UITextList_chat.mParagraphs.Add(para);
		}
		nui_chat.ReloadChat();
	}
	
	public static void Show_ChatLast(bool isShow)
	{
		if (cGUILobby.GetThis().Last_Chat == null)
		{
			cGUILobby.GetThis().Last_Chat = Telrolin.Find_UILabel(cGUILobby.GetThis().General_TopBg, "Label_Notice");
		}
		
		// The label is hidden by scaling it to zero rather than deactivating it.
		if (isShow)
		{
			cGUILobby.GetThis().Last_Chat.gameObject.transform.localScale = Vector3.one;
		}
		else
		{
			cGUILobby.GetThis().Last_Chat.gameObject.transform.localScale = Vector3.zero;
		}
	}
}
