/*
 * Sets up a character-creation preview. Awake fills NetworkConnector.EquipItems with a fixed
 * weapon and armor, sets the level to 1 and rebuilds the Player from that list. Once the Player
 * exists, it copies the stored nickname into the name input. Hair and face buttons switch between
 * two variants by enabling and disabling Player parts, and the choice is recorded in hair_type and
 * face_type. Create sends the name for a check. The reply sends the create request, and
 * isPress_Create blocks a second request unless the send fails.
 */
using UnityEngine;
using System.Collections;

public class nui_CreateCharacter : MonoBehaviour
{
    public static nui_CreateCharacter sThis;
    /// <summary>
    /// Unlike sThis, sMat is overwritten by every Awake, so it holds the most recent instance's
    /// transform.
    /// </summary>
    public static Transform sMat;

    UIInput nickname_input;
    /// <summary>
    /// Set while a create request is in flight. It is reset only when SendCreateCharacter reports
    /// failure.
    /// </summary>
    bool isPress_Create = false;
    int hair_type = 1;      // 1 or 2
    int face_type = 1;      // 1 or 2

    void Awake()
    {
        if (sThis == null)
        {
            sThis = this;
        }

        sMat = transform;

        StartCoroutine(init());

        isPress_Create = false;
    }

    static public bool isOpen()
    {
        if (sMat == null)
            return false;

        return sMat.gameObject.activeSelf;
    }

    IEnumerator init()
    {
        // Waits one frame before building the default equipment and the player.
        yield return null;

        temp_CreateChar();
        reLoadPlayer();

        // The nickname input is read only after Player.sThis has been set.
        while (Player.sThis == null)
            yield return null;

        Transform nick = Telrolin.FindTransform(transform, "nickname", "input_nickname");
        nickname_input = nick.GetComponent<UIInput>();
        nickname_input.value = cPlayerBox.sThis.nickname;
    }

    void temp_CreateChar()
    {
        if (NetworkConnector.EquipItems == null)
        {
            NetworkConnector.EquipItems = new System.Collections.Generic.List<NetworkConnector.ItemInfo>();
        }

        // Cleared first so the list holds exactly the two default items, however many times this
        // runs.
        NetworkConnector.EquipItems.Clear();

        NetworkConnector.ItemInfo weapon = new NetworkConnector.ItemInfo();
        weapon.ItemCode = 1;
        weapon.ItemId = 201010101;
        weapon.Cnt = 1;
        weapon.Star = 1;
        NetworkConnector.EquipItems.Add(weapon);
        // Each item is registered through InsertEquipAbility right after it is added to the list.
        NetworkConnector.InsertEquipAbility(weapon);
        NetworkConnector.ItemInfo armor = new NetworkConnector.ItemInfo();
        armor.ItemCode = 2;
        armor.ItemId = 202010101;
        armor.Cnt = 1;
        armor.Star = 1;
        NetworkConnector.EquipItems.Add(armor);
        NetworkConnector.InsertEquipAbility(armor);

        cPlayerBox.sThis.level = 1;    // 캐릭터 생성시 무조건 1로 set
    }

    public void reLoadPlayer()
    {
        // The old player is destroyed before a new one is built from EquipItems.
        Telrolin.DestroyPlayer();

        Player.CreatePlayer(NetworkConnector.EquipItems, Vector3.up);

        StartCoroutine(reLoadPlayer_post());
    }

    IEnumerator reLoadPlayer_post()
    {
        // If CreatePlayer did not set Player.sThis, the post step does nothing.
        if (Player.sThis == null)
            yield break;

        Player.sThis.transform.position = new Vector3(0, 0.1f, 0);
        // The player is placed, hidden for one frame, then shown.
        Player.sThis.visible_player(false);

        yield return null;

        Player.sThis.visible_player(true);
    }

    public void Press_SelectCharacter(UIButton btn)
    {
        Telrolin.LOOG("Press_SelectCharacter", btn);
    }

    public void Press_Next_hair()
    {
        if (Player.sThis == null)
            return;

        // m_part 돌면서 현재 hair 를 찾고 바꿈 off/on
        Telrolin.LOOG("Press_Next_hair");

        // Stays 0 if no active part has Hair01 or Hair02 in its name. In that case the second loop
        // changes nothing and hair_type keeps its value. Matching is by substring, so any part
        // whose name contains the tag counts. For example, with Hair01 active, every Hair02 part
        // is enabled, every Hair01 part is disabled, and hair_type becomes 2.
        int hairType_ = 0;

        for (int i = 0; i < Player.sThis.m_part.Length; i++)
        {
            if (Player.sThis.m_part[i].gameObject.activeSelf)
            {
                if (Player.sThis.m_part[i].name.IndexOf("Hair01") > -1)
                {
                    hairType_ = 1;
                    break;
                }
                else if (Player.sThis.m_part[i].name.IndexOf("Hair02") > -1)
                {
                    hairType_ = 2;
                    break;
                }
            }
        }

        for (int i = 0; i < Player.sThis.m_part.Length; i++)
        {
            if (hairType_ == 1)
            {
                if (Player.sThis.m_part[i].name.IndexOf("Hair02") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(true);
                else if (Player.sThis.m_part[i].name.IndexOf("Hair01") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(false);

                hair_type = 2;
            }
            else if (hairType_ == 2)
            {
                if (Player.sThis.m_part[i].name.IndexOf("Hair01") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(true);
                else if (Player.sThis.m_part[i].name.IndexOf("Hair02") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(false);

                hair_type = 1;
            }
        }
    }

    public void Press_Next_face()
    {
        if (Player.sThis == null)
            return;

        Telrolin.LOOG("Press_Next_face");

        // Same two-step toggle as the hair, applied to parts named Face01 and Face02, and recorded
        // in face_type.
        int faceType_ = 0;

        for (int i = 0; i < Player.sThis.m_part.Length; i++)
        {
            if (Player.sThis.m_part[i].gameObject.activeSelf)
            {
                if (Player.sThis.m_part[i].name.IndexOf("Face01") > -1)
                {
                    faceType_ = 1;
                    break;
                }
                else if (Player.sThis.m_part[i].name.IndexOf("Face02") > -1)
                {
                    faceType_ = 2;
                    break;
                }
            }
        }

        for (int i = 0; i < Player.sThis.m_part.Length; i++)
        {
            if (faceType_ == 1)
            {
                if (Player.sThis.m_part[i].name.IndexOf("Face02") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(true);
                else if (Player.sThis.m_part[i].name.IndexOf("Face01") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(false);

                face_type = 2;
            }
            else if (faceType_ == 2)
            {
                if (Player.sThis.m_part[i].name.IndexOf("Face01") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(true);
				else if (Player.sThis.m_part[i].name.IndexOf("Face02") > -1)
                    Player.sThis.m_part[i].gameObject.SetActive(false);

                face_type = 1;
            }
        }
    }
    public void OnInput_Submit(UIInput input)
    {
        Telrolin.LOOG("OnInput_Submit", input);
    }
    public void OnInput_Change(UIInput input)
    {
        Telrolin.LOOG("OnInput_Change", input);
    }
    public void Press_Create()
    {
        Telrolin.LOOG("Press_Create", nickname_input.value);
        // The nickname is sent to the server as typed, with no local checks. Creation continues
        // only when RecvCheckCharacterName is called.
        NetworkConnector.SendCheckCharacterName(nickname_input.value);
    }

    public void RecvCheckCharacterName()
    {
        // A repeated check reply while a create request is pending is ignored.
        if (isPress_Create)
            return;

        isPress_Create = true;

        // Sends the chosen hair and face types with the nickname. If the send returns false, the
        // flag is cleared so the player can try again.
        if (!NetworkConnector.SendCreateCharacter(101010101, hair_type, face_type, nickname_input.value))
        {
            isPress_Create = false;
        }
    }
}
