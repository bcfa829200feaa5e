// Stand-in for Google Play Games' GooglePlayGames.BasicApi namespace: nui_Login.cs imports it and uses nothing from it.
namespace GooglePlayGames.BasicApi { }
