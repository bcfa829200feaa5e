/*
 * Keeps the saved login type and a review counter in PlayerPrefs. Every read and write is wrapped
 * in try/catch, so a failure returns a default ("[Empty]" or 0) or is silently dropped.
 */
using UnityEngine;

public class LocalData
{
    public const string GuestLoginKey = "Guest";
    public const string FacebookLoginKey = "Facebook";

    public static string GetLoginData()
    {
        try
        {
            // "[Empty]" comes back both when no login has been saved and when reading throws.
            return PlayerPrefs.GetString("LoginData","[Empty]");
        }
        catch
        {
            return "[Empty]";
        }
    }

    public static void SetLoginData(string LoginKey)
    {
        try
        {
            // The guest and Facebook keys are stored as "GT" and "FB". Any other value, including
            // string.Empty from Outer's logout, is stored unchanged.
            switch(LoginKey)
            {
                case LocalData.GuestLoginKey:
                    PlayerPrefs.SetString("LoginData","GT");  
                    break;
                case LocalData.FacebookLoginKey:
                    PlayerPrefs.SetString("LoginData","FB");  
                    break;
                default:
                    PlayerPrefs.SetString("LoginData",LoginKey);  
                    break;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Turns a stored "GT" or "FB" back into the full key, for example "GT" into "Guest". Other
    /// values are left as they are, so a second call changes nothing.
    /// </summary>
    public static void SetLoginData()
    {
        try
        {
            switch(GetLoginData())
            {
                case "GT":
                    PlayerPrefs.SetString("LoginData",LocalData.GuestLoginKey);  
                    break;
                case "FB":
                    PlayerPrefs.SetString("LoginData",LocalData.FacebookLoginKey);  
                    break;
            }
        }
        catch
        {
        }
    }

    public static int GetReviewCounter()
    {
        try
        {
            // The counter is stored as a string. A missing key gives an empty string, int.Parse
            // throws, and 0 is returned.
            return int.Parse(PlayerPrefs.GetString("ReviewCounter"));
        }
        catch
        {
        }
        
        return 0;
    }
    
    public static void SetReviewCounter(int Counter)
    {
        try
        {
            PlayerPrefs.SetString("ReviewCounter",Counter.ToString());
        }
        catch
        {
        }
    }

}
