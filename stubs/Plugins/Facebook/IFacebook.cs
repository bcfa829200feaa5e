// Stand-in for the Facebook SDK's IFacebook namespace: NetworkConnector.ShopPetsAndStages.cs imports it and uses nothing from it.
namespace IFacebook { }
