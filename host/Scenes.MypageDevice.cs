// The Mypage scene: the share content the share dialog finds by name ("SocialShare", the home
// screen's), the share preview it fills and shows ("UIAndroidShare"), and the object the phone's
// review dialog answers ("UIReviewAppHandller"). The Nend icon is the home screen's (Scenes.Mypage.cs).
using UnityEngine;

public static partial class Scenes
{
	static void MypageDevice()
	{
		Obj("SocialShare", typeof(SocialShareContentHandler)).GetComponent<SocialShareContentHandler>().mypage = true;
		Obj("UIAndroidShare", typeof(UIAndroidShareHandler));
		Obj("UIReviewAppHandller", typeof(UIReviewAppHandller));
	}
}
