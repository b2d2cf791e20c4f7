// Stand-in for the Google Play services Status class (Com.Google.Android.Gms.Common.Api), which
// the game's own Result interface (src/Com/Google/Android/Gms/Common/Api) names; nothing calls it.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
}
