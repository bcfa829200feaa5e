// Stand-in for the Facebook SDK's IFacebook namespace: NetworkConnector.4.cs imports it and uses nothing from it.
namespace IFacebook { }
