/*
 * Routes named requests from the game to the Android side and sends each result back to the game's
 * login, purchase and shop code. A single instance is kept for the scene and creates one Outer
 * helper that shares the work. Send picks the result handler for each key and passes both to the
 * inherited Send. Keys it does not list go to Outer first, and then to the inherited Send with no
 * handler if Outer does not take them. Results also arrive through OnAndroid, which hands every
 * key to Outer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;
using Mosframe;

public class AndroidConnector : xAndroidConnector
{
    /// <summary>
    /// Each constant is a message key: Send matches on these values to pick a result handler, and
    /// the same string is passed on to the inherited Send.
    /// </summary>
    public const string InitAndroidKey = "InitAndroid";
    public const string BackButtonDownKey = "BackButtonDown";
    public const string OpenURLKey = "OpenURL";
    public const string GoogleLoginKey = "GoogleLogin";
    public const string GoogleLogoutKey = "GoogleLogout";
    public const string FacebookLoginKey = "FacebookLogin";
    public const string FacebookLogoutKey = "FacebookLogout";
    public const string InAppBillingGoogle = "InAppBillingGoogle";
    public const string NaverLoginKey = "NaverLogin";
    public const string NaverLogoutKey = "NaverLogout";
    public const string InAppBillingNaver = "InAppBillingNaver";
    public const string IsInitializedNIAP = "IsInitializedNIAP";
    public const string RestartApp = "RestartApp";
    public const string AndroidMarketKey = "AndroidMarket";
    public const string PushStartKey = "PushStart";
    public const string PushStopKey = "PushStop";
    public const string PushTrainingKey = "PushTraining";
    public const string PushMakeItemKey = "PushMakeItem";

    public string FacebookID = "YOUR_FACEBOOK_ID";
    public static AndroidConnector Instance;
    [HideInInspector]
    public bool IsOffers;
    Outer Outer;

    protected override void Awake()
    {
        // The first instance to wake becomes Instance. Any later copy destroys its own GameObject
        // and returns before base.Awake, so it never gets an Outer.
        if(Instance==null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        base.Awake();

        IsOffers = false;
        Outer = new Outer(this);
    }

    IEnumerator Start()
    {
        // A duplicate that is being destroyed may still run Start, so it stops here instead of
        // sending a second init.
        if(AndroidConnector.Instance!=this)
        {
            yield break;   
        }
        
        // In the "Test" market no InitAndroid message is sent, so OnInitAndroid never runs.
        if(NetworkConnector.Market!="Test")
        {
            this.Send(AndroidConnector.InitAndroidKey);
        }
    }
    
    public void Send1(string Key,string Param1)
    {
        this.Send(Key,Param1);
    }
    public void Send2(string Key,string Param1,string Param2)
    {
        this.Send(Key,Param1,Param2);
    }
    public void Send(string Key,params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.Send.Key=" + Key);

        // Each listed key is sent with its own result handler. FacebookLogin and FacebookLogout
        // are matched here first, so those two keys never reach Outer.Send from this method.
        switch(Key)
        {
            case InitAndroidKey:
                base.Send(Key,this.OnInitAndroid);
                break;
            case BackButtonDownKey:
                base.Send(Key,this.OnBackButtonDown);
                break;
            case GoogleLoginKey:
                base.Send(Key,this.OnGoogleLogin);
                break;
            case GoogleLogoutKey:
                base.Send(Key,this.OnGoogleLogout);
                break;
            case FacebookLoginKey:
                base.Send(Key,this.OnFacebookLogin);
                break;
            case FacebookLogoutKey:
                base.Send(Key,this.OnFacebookLogout);
                break;
            case NaverLoginKey:
                base.Send(Key, this.OnNaverLogin);
                break;
            case InAppBillingGoogle:
                base.Send(Key, this.OnBuyItemGoogle, Params);
                break;
            case InAppBillingNaver:
                base.Send(Key, this.OnBuyItemNaver, Params);
                break;
            case IsInitializedNIAP:
                base.Send(Key, this.OnInitializedNIAP);
                break;
            // RestartApp is sent with its parameters but no result handler.
            case RestartApp:
                base.Send(Key, null, Params);
                break;
            // Other keys, such as OpenURL, AndroidMarket, NaverLogout and the Push keys, are
            // offered to Outer first. Outer returns false for any key it has no case for, and the
            // key is then sent with a null handler.
            default:
                if(!Outer.Send(Key,Params))
                {
                    base.Send(Key,null,Params);
                }
                break;
        }
    }

    /// <summary>
    /// Every handler below reads Params[0], so the Android side must send at least one value or an
    /// IndexOutOfRangeException is thrown.
    /// </summary>
    void OnInitAndroid(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnInitAndroid : " + Params[0]);
    }

    void OnGoogleLogin(params string[] Params)
    {
        // Params is ignored here. Login uses the Social API's local user, and the server login
        // runs only when authentication succeeds, with the Google login type and the user's id. A
        // failure does nothing.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success) 
            {
                NetworkConnector.Login(nui_Login.sThis.RecvGlobalLogin, (int)NetworkConnector.eLoginType.Google, Social.localUser.id, "");
            }
        });
    }
    
    void OnGoogleLogout(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnGoogleLogout : " + Params[0]);
    }

    void OnFacebookLogin(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnFacebookLogin : " + Params[0]);
        //AccessToken
        NetworkConnector.FacebookLogin(nui_Login.sThis.RecvGlobalLogin, Params[0]);
    }

    void OnNaverLogin(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnNaverLogin : " + Params[0]);
        // Unlike the Google path, the Naver result goes to RecvLogin, and Params[0] is used as the
        // login id.
        NetworkConnector.Login(nui_Login.sThis.RecvLogin, (int)NetworkConnector.eLoginType.Naver, Params[0], "");
    }

    void OnFacebookLogout(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnFacebookLogout : " + Params[0]);
    }

    void OnBuyItemGoogle(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnBuyItemGoogle : " + Params[0]);
        // Params[0] holds two values joined by '¿'. For example, "A¿B" splits into "A" and "B",
        // which are passed in that order. Without a '¿' the split yields one part, and
        // ParamData[1] throws.
        var ParamData = Params[0].Split('¿');
        NetworkConnector.SendBuyItemGoogle(ParamData[0], ParamData[1]);
    }

    void OnBuyItemNaver(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnBuyItemNaver : " + Params[0]);
        var ParamData = Params[0].Split('¿');
        NetworkConnector.SendBuyItemNaver(ParamData[0], ParamData[1]);
    }

    void OnInitializedNIAP(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnInitializedNIAP : " + Params[0]);
        // The match is exact and case-sensitive, so "true" takes the else branch.
        if(Params[0] == "TRUE")
        {
            Telrolin.LOOG("AndroidConnector.SendGetPayload");
            NetworkConnector.SendGetPayload(nui_shop.inAppBuyItem);
        }
        else
        {
            Telrolin.LOOG("AndroidConnector.OnInitializedNIAP : " + Params[0]);
        }

        // The pending shop item is cleared whether or not NIAP initialized, so each request is
        // used only once.
        nui_shop.inAppBuyItem = 0;
    }

    void OnBackButtonDown(params string[] Params)
    {
        Telrolin.LOOG("AndroidConnector.OnBackButtonDown="+Params[0]);
    }
    
    protected override void OnAndroid(string Key,params string[] Params)
    {
        Telrolin.LOOG(string.Format("AndroidConnector.OnAndroid : Key={0},Params.Length={1}",Key,Params.Length));
        // Every key goes to Outer, and Outer's true or false result is not checked.
        Outer.OnAndroid(Key,Params);
    }

}
