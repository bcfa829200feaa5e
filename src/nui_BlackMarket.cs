/*
 * Runs a shop panel that sits on top of the dice panel. Open asks the server for the item list,
 * and RecvBlackMarketList swaps the two panels behind a fade, then shows and prices the pre-placed
 * cItemPrice2 entries named in the received string. Press_BuyItem checks the player's gold or gem
 * balance against the entry's price and sends one of three request kinds, chosen by item id. For
 * gacha ids it also starts a coroutine that drives an animator through the Gacha integer
 * parameter, and RecvBuyItemGacha continues it up to the reveal and a tap to dismiss. Every wait
 * polls NetworkConnector.isSuccess_SendBuyItemGacha, so a failure at any point tears the panel
 * down through Fail_BuyItemGacha.
 */
using UnityEngine;
using System.Collections;

public class nui_BlackMarket : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that runs Awake. Other code reaches the shop through this static.
    /// </summary>
    public static nui_BlackMarket sThis;
    /// <summary>
    /// Root of the shop panel. Open looks it up by name the first time and caches it for every
    /// later Open. isOpen reads it, and Open_post and Close_post switch it on and off.
    /// </summary>
    public static Transform sMat;

    /// <summary>
    /// Set for the whole of Close_post, including its one-second wait. A Close pressed during that
    /// time starts a coroutine that exits at once.
    /// </summary>
    bool isClosing = false;

    /// <summary>
    /// Set by each gacha branch of Press_BuyItem. It is cleared only at the end of
    /// AniGacha_End_Equip, after the player taps to dismiss.
    /// </summary>
    public bool isDoingGacha = false;

    /// <summary>
    /// A second instance leaves sThis pointing at the first one.
    /// </summary>
    void Awake()
    {
        if (sThis == null)
        {
            sThis = this;
        }
    }

    /// <summary>
    /// Returns false until Open has resolved sMat, even if the panel object is already active.
    /// </summary>
    static public bool isOpen()
    {
        if (sMat == null)
            return false;

        return sMat.gameObject.activeSelf;
    }

    // Check Button
    public void Open()
    {
        // A press while GUIFade is visible sends nothing and leaves the panel unchanged.
        if (GUIFade.isVisible())
        {
            return;
        }
        if (sMat == null)
            sMat = Telrolin.FindTransform(transform, new string[] { "Lobby_Shop_BlackMarket" });

        // The panel is not shown here. It appears only when the server reply reaches
        // RecvBlackMarketList.
        NetworkConnector.SendBlackMarketList();
    }

    /// <summary>
    /// arr is the raw list string. initCard parses it after the panels have been swapped.
    /// </summary>
    public void RecvBlackMarketList(string arr)
    {
        StartCoroutine( Open_post(arr) );
    }

    IEnumerator Open_post(string arr)
    {
        // Waits for the fade-out to finish before swapping panels, so the swap happens while the
        // screen is covered.
        GUIFade.FadeOut(2);
        while (GUIFade.isDoingFadeOut())
        {
            yield return null;
        }

        GUIFade.FadeIn(2);
        // The dice panel is hidden and the shop shown. Close_post does the reverse.
        nui_dice.sMat.gameObject.SetActive(false);
        sMat.gameObject.SetActive(true);

        // Filling the cards runs as its own coroutine, so the fade-in below starts without waiting
        // for the parse.
        StartCoroutine( initCard(arr) );

        GUIFade.DoFadeIn(0);
    }

    IEnumerator initCard(string arr)
    {
        yield return null;
        Transform grid = Telrolin.FindTransform(sMat, "ScrollView", "Item", "Grid");
        // Passing true also finds inactive entries, so entries hidden by an earlier opening or
        // purchase are found and reset.
        cItemPrice2[] price = grid.GetComponentsInChildren<cItemPrice2>(true);
        // Every entry is hidden first, so only ids listed in this reply end up visible.
        for (int i = 0; i < price.Length; ++i)
        {
            price[i].gameObject.SetActive(false);
        }

        //! arr : cnt; then itemid;count;gold;gem; per item

        string[] list = arr.Split(';');
        // a is a read cursor into list. The first field is the item count, then each item takes
        // four fields: id, count, gold, gem. For example, "2;100;1;500;0;200;1;0;30" gives cnt 2,
        // item 100 priced at 500 gold and item 200 priced at 30 gems. A trailing ';' leaves an
        // empty last field that is never read, because the loop stops after cnt items.
        int a = 0;
        int cnt = int.Parse(list[a++]);
        for (int i = 0; i < cnt; ++i)
        {
            int itemid = int.Parse(list[a++]);
            int count = int.Parse(list[a++]);
            int gold = int.Parse(list[a++]);
            int gem = int.Parse(list[a++]);

            // The parsed count value is logged but not used when pricing the entry.
            Telrolin.LOOG("cnt", i, itemid, count, gold, gem);
            // find
            for (int j = 0; j < price.Length; ++j)
            {
                // Only the first entry with a matching m_itemid is updated, because of the break
                // below. An id with no entry in the grid is skipped without notice.
                if (price[j].m_itemid == itemid)
                {
                    price[j].gameObject.SetActive(true);
                    Transform co = Telrolin.FindTransform(price[j].transform, "Position_Button", "ButtonDefault", "Label");

                    // Gold wins when both prices are positive. When both are zero, m_price and
                    // m_goldtype keep whatever they held before, and the label shows that old
                    // price.
                    if (gold > 0)
                    {
                        price[j].m_price = gold;
                        price[j].m_goldtype = GoldType.Gold;
                    }
                    else if (gem > 0)
                    {
                        price[j].m_price = gem;
                        price[j].m_goldtype = GoldType.Gem;
                    }
                    co.GetComponent<UILabel>().text = price[j].m_price.ToString();

                    UISprite spr = Telrolin.Find_UISprite(price[j].transform, "Position_Button", "ButtonDefault", "Image");
                    // The currency sprite is optional, while the label must exist. The sprite name
                    // changes only when gold or gem is positive.
                    if (spr)
                    {
                        if (gold > 0)
                            spr.spriteName = "coin";
                        else if (gem > 0)
                            spr.spriteName = "gem";
                    }
                    break;
                }
            }
        }

        // One frame after the entries are shown or hidden, the UIGrid is enabled and the scroll
        // view returns to its start position.
        yield return null;
        grid.GetComponent<UIGrid>().enabled = true;
        grid.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    public void Close()
    {
        StartCoroutine( Close_post() );
    }

    IEnumerator Close_post()
    {
        // Early exit while a close is already in progress.
        if (isClosing)
            yield break;

        isClosing = true;

        // InsertDiceItems is called before the fade starts, while the shop is still visible.
        nui_dice.sThis.InsertDiceItems();

        GUIFade.FadeOut(2);
        while (GUIFade.isDoingFadeOut())
        {
            yield return null;
        }

        GUIFade.FadeIn(2);
        nui_dice.sMat.gameObject.SetActive(true);
        sMat.gameObject.SetActive(false);

        GUIFade.DoFadeIn(0);

        // nui_dice's Close_post_ShopBlack starts one second after the fade-in begins. It runs on
        // this component, not on nui_dice.
        yield return new WaitForSeconds(1);

        StartCoroutine( nui_dice.sThis.Close_post_ShopBlack() );

        // Cleared only after that coroutine has been launched, not after it ends.
        isClosing = false;
    }

    public void Press_BuyItem(UIButton btn)
    {
        // The entry that holds cItemPrice2 is assumed to sit three levels above the pressed
        // button. Changing the prefab's hierarchy breaks this lookup.
        Transform parent = btn.transform.parent.parent.parent;
        
        Telrolin.LOOG("Press_BuyItem", parent.name);
        cItemPrice2 itemprice = parent.GetComponent<cItemPrice2>();
        // The check uses the price and currency that initCard stored. A currency other than Gold
        // or Gem skips the balance check entirely.
        if (itemprice.m_goldtype == GoldType.Gold) {
            if (cPlayerBox.sThis.gold < itemprice.m_price)
            {
                if (cGUI.sThis)
                {
                    cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
                }
                // When the balance is short, nothing is sent and the entry stays visible.
                return;
            }
        } else if (itemprice.m_goldtype == GoldType.Gem) {
            if (cPlayerBox.sThis.gem < itemprice.m_price)
            {
                if (cGUI.sThis)
                {
                    cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("보석이 부족합니다"), Color.red);
                }
                return;
            }
        }

        
        // Each of these eight ids runs the same steps. It sets isDoingGacha, sends
        // SendBuyItemGacha tagged "nui_gacha_blackMarket", shows EffectPanel_ShopGatcha with an
        // empty description, and starts AniGacha_Start. That coroutine polls the request's success
        // flag.
        if (itemprice.m_itemid == 605010101)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            // Cleared so the previous item's name is not shown. AniGacha_End_Equip writes the new
            // name only after the idle animation.
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));

        }
        else if (itemprice.m_itemid == 605010201)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));
        }
        else if (itemprice.m_itemid == 604010101)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));
        }
        else if (itemprice.m_itemid == 604010201)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));
        }
        else if (itemprice.m_itemid == 602010101)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));
        }
        else if (itemprice.m_itemid == 602010201)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));
        }
        else if (itemprice.m_itemid == 603010101)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));
        }
        else if (itemprice.m_itemid == 603010201)
        {
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "nui_gacha_blackMarket");
            Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
            gacha.gameObject.SetActive(true);
            Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
            Animator animator = ani.GetComponent<Animator>();

            Transform desc = Telrolin.FindTransform(gacha, "Item Description");
            desc.GetComponent<UILabel>().text = string.Empty;

            StartCoroutine(AniGacha_Start(animator));
        }
        else if (itemprice.m_itemid == 606010101)
        {
            //! 펫 부화기 - 일반 (1,000/20)
            isDoingGacha = true;
            // Pet ids use a separate effect panel, which the pet coroutine hides on failure before
            // running Fail_BuyItemGacha.
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "dice_petegg");
            // Pet ids use AniGacha_Pet_Start, which finds, shows and clears its own panel, so this
            // branch does no panel setup.
            StartCoroutine(AniGacha_Pet_Start());
        }
        else if (itemprice.m_itemid == 606010301)
        {
            //! 고급 펫 부화기 (2,000/40)
            isDoingGacha = true;
            NetworkConnector.SendBuyItemGacha(itemprice.m_itemid, "dice_petegg");
            StartCoroutine(AniGacha_Pet_Start());
        }

        //  주사위 아이템 구매
        else if (itemprice.m_itemid == 406040101)
        {
            /// 숫자+1 주사위
            Telrolin.LOOG("Icons_DiceResultPlus1==>");
            // Dice ids send SendBuyItemDice with quantity 1. No animation runs and isDoingGacha is
            // left unchanged.
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406040102)
        {
            /// 숫자+2 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406040103)
        {
            /// 숫자+3 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406020101)
        {
            /// 가까운 보물상자가 표시되는 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406020102)
        {
            /// 아이템 가격이 표시되는 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406010101)
        {
            /// 10 칸전진 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406010102)
        {
            /// 30 칸전진 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406010103)
        {
            /// 50 칸전진 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406010104)
        {
            /// 70 칸전진 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406010105)
        {
            /// 90 칸전진 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }
        else if (itemprice.m_itemid == 406010106)
        {
            /// 100 칸전진 주사위
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }

        // 보물상자 열쇠
        else if (itemprice.m_itemid == 403070201)
        {
            /// 황금열쇠
            NetworkConnector.Instance.SendBuyItem(itemprice.m_itemid, 1, "consume", false);
        }
        else if (itemprice.m_itemid == 403080201)
        {
            /// 은열쇠
            NetworkConnector.Instance.SendBuyItem(itemprice.m_itemid, 1, "consume", false);
        }
        else if (itemprice.m_itemid == 403090201)
        {
            /// 동열쇠
            NetworkConnector.Instance.SendBuyItem(itemprice.m_itemid, 1, "consume", false);
        }
        else if (itemprice.m_itemid == 406030101)
        {
            // Same single-item dice request as the dice ids above.
            NetworkConnector.Instance.SendBuyItemDice(itemprice.m_itemid, 1);
        }

        // Reached for any id that passed the balance check, including an id that matches no branch
        // and so sends nothing. The entry is hidden without waiting for the server, and it returns
        // only when the next Open reruns initCard.
        parent.gameObject.SetActive(false);

        Transform grid = Telrolin.FindTransform(sMat, "ScrollView", "Item", "Grid");
        // The grid is enabled again after the entry has been hidden.
        grid.GetComponent<UIGrid>().enabled = true;
    }

    /// <summary>
    /// Only posts an "acquired" message, using the item's name from DB. The inventory is not
    /// changed here.
    /// </summary>
    public void RecvBuyItem(NetworkConnector.ItemInfo item)
    {
        DataBase.Item dbitem = DB.Instance.GetItem_data((int)item.ItemId);
        cGUI.sThis.m_SystemMessage.AddMessage(string.Format(Localization.Get("{0}를 획득하였습니다"), dbitem.Name), Color.green);
    }

    /// <summary>
    /// Waits one frame, then enables the animator. It waits for the Ready state and then for that
    /// state to play through, and finally sets Gacha to 1. Each wait is capped at about 60 seconds,
    /// built up from Time.deltaTime. On timeout the coroutine carries on as if the wait had
    /// succeeded. A false success flag ends it through Fail_BuyItemGacha.
    /// </summary>
    IEnumerator AniGacha_Start(Animator animator)
    {
        yield return null;
        animator.enabled = true;
        float dt = 0;

        // 애니메이션 준비가 되서 호출이 돌아오고 BuyItem이 불리기까지 기다림
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_GetGatcha_Ready"))
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            // After more than 60 accumulated seconds the loop is left and the next step runs
            // anyway.
            if (dt > 60)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        // 애니메이션이 끝나기까지 기다림
        dt = 0;
        // normalizedTime reaches 1 when the current state has played through once.
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        // Gacha is 1 at this point, 2 after the rolling stage, and 0 on dismiss or failure.
        animator.SetInteger("Gacha", 1);
    }

    /// <summary>
    /// Starts the reveal and reloads the lobby gold display. It then adds the item to the inventory
    /// and tags it as new at once, before the reveal has finished.
    /// </summary>
    public void RecvBuyItemGacha(NetworkConnector.ItemInfo item)
    {
        
        StartCoroutine(AniGacha_End_Equip(item));
        cGUILobby.GetThis().ReloadGold();

        NetworkConnector.Inven.Add(item);
        NetworkConnector.TagNewItem(item, null);
    }

    /// <summary>
    /// Handles gacha results without a reveal animation. An item whose ItemCode matches an equipped
    /// item replaces it through cMyEquip.Replace; any other item goes into the inventory.
    /// isDoingGacha is not touched here.
    /// </summary>
    public void RecvBuyItemGacha_consume(NetworkConnector.ItemInfo item)
    {
        /// 장비가 아닌 경우 처리

        // 장비 아이템 탐색
        if (cMyEquip.FindItem(item.ItemCode) == null)
        {
            NetworkConnector.Inven.Add(item);
        }
        else
        {
            cMyEquip.Replace(item);
        }

        NetworkConnector.TagNewItem(item, null);

        cGUILobby.GetThis().ReloadGold();

        // The dummy UI is turned off only if it is currently shown.
        if (Telrolin.isNUI_Dummy())
        {
            // disable nui_Dummy
            Telrolin.NUI_Dummy(false);
        }
    }

    IEnumerator AniGacha_End_Equip(NetworkConnector.ItemInfo item)
    {
        // Shows the panel again, because the reveal reuses the same panel and animator that
        // AniGacha_Start drove.
        Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
        gacha.gameObject.SetActive(true);
        Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
        Animator animator = ani.GetComponent<Animator>();
        yield return null;
        
        
        yield return null;
        // The item data is looked up before the waits, so the name is ready for both the label and
        // the final message.
        DataBase.Item dbitem = DB.Instance.GetItem_data((int)item.ItemId);

        // roll 준비가 되서 호출이 돌아오고 roll animation 끝날때 까지 기다림
        float dt = 0;
        // Waits for the Rolling state and then for it to play through, with the same 60-second cap
        // and failure check as AniGacha_Start. Then it sets Gacha to 2.
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_GetGatcha_Rolling"))
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        // 애니메이션이 끝나기까지 기다림
        dt = 0;
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60)
                break;

            dt += Time.deltaTime;
            yield return null;
        }
        animator.SetInteger("Gacha", 2);

        // The icon root is shown and its animator enabled. Icon_Normal then fills the inner
        // Icon_normal node with the received item.
        Transform icon = Telrolin.FindTransform(gacha, "Icon_normal", "AniRoot_icon");
        Transform iconNor = Telrolin.FindTransform(icon, "Icon_normal");
        icon.gameObject.SetActive(true);
        Animator iconAni = icon.GetComponent<Animator>();
        iconAni.enabled = true;

        Telrolin.Icon_Normal(iconNor, item, 50, false);
        // 여기는 dt 초기화 ㄴㄴ

        // icon 이 나오고 icon 에이니메이션이 Icon_normal_Idle 일때까지 까지 기다림
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_GetGatcha_Idle"))
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            // dt carries on from the rolling wait above. This cap fires once the two waits
            // together pass 60 seconds.
            if (dt > 60)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        // idle animation 이 끝나기까지 기다림
        dt = 0;
        // dt is reset here, so the wait for the idle animation to finish has its own 60-second
        // cap.
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        Transform desc = Telrolin.FindTransform(gacha, "Item Description");
        // The item name appears only after the idle animation has finished.
        desc.GetComponent<UILabel>().text = (string)dbitem.Name;

        // wait touch
        while (!Input.GetMouseButtonDown(0))
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                // The wait for a tap has no time limit. It ends only on a left mouse press or
                // touch, or on a failure.
                Fail_BuyItemGacha();

                yield break;
            }

            yield return null;
        }

        // The animator parameter is reset and both the panel and the icon root are hidden before
        // the inventory refresh.
        animator.SetInteger("Gacha", 0);
        gacha.gameObject.SetActive(false);
        Transform root = Telrolin.FindTransform(gacha, "Icon_normal");
        root.gameObject.SetActive(false);


        // Reload Iven
        cMyEquip.Sort(NetworkConnector.Inven);

        // After sorting, the inventory is switched to the equipment tab and reloaded, so the new
        // item shows there.
        nui_inventory.sThis.Press_Tab_Equipment();
        nui_inventory.sThis.Reload_inven();
        cGUI.sThis.m_SystemMessage.AddMessage(string.Format(Localization.Get("{0}를 획득하였습니다"), dbitem.Name), Color.green);

        // The only place that clears isDoingGacha.
        isDoingGacha = false;
    }

    /// <summary>
    /// Looks up EffectPanel_ShopGatcha again from this object, so it always resets that panel's
    /// animator. It never touches the pet panel, even when a pet coroutine calls it. It then shows
    /// the red failure message.
    /// </summary>
    void Fail_BuyItemGacha()
    {
        Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha");
        Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
        Animator animator = ani.GetComponent<Animator>();
        animator.SetInteger("Gacha", 0);
        gacha.gameObject.SetActive(false);
        Transform root = Telrolin.FindTransform(gacha, "Icon_normal");
        root.gameObject.SetActive(false);

        cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("아이템 획득실패"), Color.red);
    }

    // 여기 부터 pet
    IEnumerator AniGacha_Pet_Start()
    {
        // Follows the same steps as AniGacha_Start, but on the separate pet panel, and it does the
        // panel setup itself.
        Transform gacha = Telrolin.FindTransform(transform, "EffectPanel_ShopGatcha_Pet");
        gacha.gameObject.SetActive(true);
        Transform ani = Telrolin.FindTransform(gacha, "AniRoot");
        Animator animator = ani.GetComponent<Animator>();

        Transform desc = Telrolin.FindTransform(gacha, "Item Description");
        desc.GetComponent<UILabel>().text = string.Empty;
        yield return null;
        animator.enabled = true;
        float dt = 0;

        // 애니메이션 준비가 되서 호출이 돌아오고 BuyItem이 불리기까지 기다림
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_GetGatcha_Ready"))
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                gacha.gameObject.SetActive(false);
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        // 애니메이션이 끝나기까지 기다림
        dt = 0;
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            // 실패
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                gacha.gameObject.SetActive(false);
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60)
                break;

            dt += Time.deltaTime;

            yield return null;
        }

        // Gacha is set to 1 on the pet panel's animator once the ready animation has played
        // through or timed out.
        animator.SetInteger("Gacha", 1);
    }
}
