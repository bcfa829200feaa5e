/*
 * Handles the message keys that AndroidConnector passes on, plus results sent back through its
 * OnAndroid. Send registers one of its own methods as the result handler through the connector's
 * inherited callback overload. It returns true when it has taken the key, so that the connector
 * does not send it again. OnAndroid and Send share FacebookAutoLoginParams: a Facebook login
 * result that arrives unasked is stored and replayed by the next FacebookLogin send.
 */
using UnityEngine;
using AlsaVik;

public class Outer
{
    public const string IsOffersKey = "IsOffers";
    public const string ShowOffersKey = "ShowOffers";
    public const string ShowTakeoversKey = "ShowTakeovers";
    public const string ShowBannersKey = "ShowBanners";
    public const string CustomerSupportKey = "CustomerSupport";
    public const string MoreGamesKey = "MoreGames";

    public const string PayPerActionKey = "PayPerAction";

    public const string InAppPurchaseKey = "InAppPurchase";
    public const string QueryProductsKey = "QueryProducts";
    public const string QueryProductPackagesKey = "QueryProductPackages";

    public const string FacebookLoginKey = "FacebookLogin";
    public const string FacebookLogoutKey = "FacebookLogout";

    public const string TermsOfServiceKey = "TermsOfService";
    public const string PrivacyPolicyKey = "PrivacyPolicy";
    public const string FacebookFanPageKey = "FacebookFanPage";
    
    public const string LogEventKey = "LogEvent";
    
    public AndroidConnector Connector;
    /// <summary>
    /// Stays null until OnAndroid receives a FacebookLogin result. It is cleared again after one
    /// replay.
    /// </summary>
    public string[] FacebookAutoLoginParams;
    
    public Outer(AndroidConnector Connector)
    {
        this.Connector=Connector;
        FacebookAutoLoginParams = null;
    }
    
    public bool Send(string Key, params string[] Params)
    {
        Debug.Log("Send.Key="+Key);
        switch(Key)
        {
            case FacebookLoginKey:
                // When a stored result exists, it is handled locally and nothing is sent to
                // Android. Clearing it afterwards means the next login request goes out normally.
                if(FacebookAutoLoginParams==null)
                {
                    Connector.Send(Key,this.OnFacebookLogin,Params);
                }
                else
                {
                    this.OnFacebookLogin(FacebookAutoLoginParams);
                    FacebookAutoLoginParams=null;
                }
                return true;
            case FacebookLogoutKey:
                Connector.Send(Key,this.OnFacebookLogout,Params);
                return true;
            case QueryProductPackagesKey:
                Connector.Send(Key,this.OnQueryProductPackages,Params);
                return true;
            case InAppPurchaseKey:
                Connector.Send(Key,this.OnInAppPurchase,Params);
                return true;
            case IsOffersKey:
                Connector.Send(Key,this.OnIsOffers,Params);
                return true;
            case ShowOffersKey:
                Connector.Send(Key,this.OnShowOffers,Params);
                return true;
        }
        return false;
    }
    
    public bool OnAndroid(string Key,params string[] Params)
    {
        switch(Key)
        {
            case FacebookLoginKey:
                this.FacebookAutoLoginParams = Params;
                return true;
            case InAppPurchaseKey:
                this.OnInAppPurchase(Params);
                return true;
        }
        return false;
    }

    public void OnFacebookLogin(params string[] Params)
    {
        // A null or empty array is logged and ignored, so Params[0] is never read.
        if(Params==null || Params.Length==0)
        {
            //ERROR
            Debug.LogError("OnFacebookLogin : Params="+Params);
            return;
        }
        
        Debug.Log("OnFacebookLogin : Params[0]="+Params[0]);
    }
    
    public void OnFacebookLogout(params string[] Params)
    {
        Debug.Log("OnFacebookLogout.Params[0]="+Params[0]);
        // Only the exact text "Successful" clears the saved login type, which stores an empty
        // string. Any other reply keeps it.
        if(Params[0]=="Successful")
        {
            LocalData.SetLoginData(string.Empty);
        }
    }
    
    public void OnQueryProductPackages(params string[] Params)
    {
        int PackageCount = 0;

        try
        {
            Debug.Log("OnQueryProductPackages.Params[0]=" + Params[0]);

            // Params[0] is a '|'-separated list. A first field of "0" means failure, with the
            // message in the second field. Otherwise the first field is the package count N,
            // followed by six fields per package.
            string[] Package = Params[0].Split('|');

            if (Package[0] == "0")
            {
                //실패
                Debug.Log("OnQueryProductPackages : " + Package[1]);
            }
            else
            {
                int Index = 0;
                int k = 0;
                PackageCount = int.Parse(Package[k++]);
                
                // The array holds 2 header slots plus 8 per package: the six input fields followed
                // by the fixed "99901" and "cash_ico". For N = 2 it has 18 slots and reads 13
                // input fields. Too few fields or a non-numeric count throws, and the catch logs
                // it.
                string[] RawParams = new string[PackageCount * 8 + 2];
                RawParams[Index++] = "1";
                RawParams[Index++] = PackageCount.ToString();

                for (int i = 0; i < PackageCount; i++)
                {
                    RawParams[Index++] = Package[k++];//스키드파일 PID
                    RawParams[Index++] = Package[k++];//스키드파일 상태("on","off")
                    RawParams[Index++] = Package[k++];//구글마켓 PID
                    RawParams[Index++] = Package[k++];
                    RawParams[Index++] = Package[k++];
                    RawParams[Index++] = Package[k++];
                    RawParams[Index++] = "99901";
                    RawParams[Index++] = "cash_ico";//상품이미지
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("error : OnQueryProductPackages : " + ex);
        }
    }

    public void OnInAppPurchase(params string[] Params)
    {
        //Params[0]=="0"//실패
        //Params[0]=="1"//성공
        try
        {
            Debug.Log("OnInAppPurchase.PackageID=" + Params[0]);
            
            // On failure the message is read from Params[2], so a reply with fewer than three
            // values throws, and the catch logs it.
            if(Params[0]=="0")
            {
                Debug.Log ( "OnInAppPurchase : " + Params[2] );
            }
            //구매는 서버에서 체크하는것으로 함
        }
        catch (System.Exception ex)
        {
            Debug.LogError("error : OnInAppPurchase : " + ex);
        }
    }

    public void OnIsOffers(params string[] Params)
    {
        var TempValue = 0;
        // A value of 1 turns offers on, and any other number turns them off. Text that is not a
        // number leaves IsOffers unchanged.
        if(int.TryParse(Params[0],out TempValue))
        {
            Connector.IsOffers=(TempValue==1)?true:false;
        }
    }
    
    public void OnShowOffers(params string[] Params)
    {
    }
}
