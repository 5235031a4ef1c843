// The BossBattle scene: the card battle against a sub-area's boss. BossBattleManager with its three
// card faces and the two hands of six cards it indexes (the player's cards "card0".."card5" carry
// SelectCard, the boss's have the card back as first child), the boss image, the animation-event
// sound player on the fx animator (its hit clips' events), the tutorial popup's banner, the share
// content the share dialog finds by name, and the GUIManager.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The card art: the three faces and the back (the host's "screen" names the cards on show by these).</summary>
	public static readonly Sprite[] Cards = { new Sprite { name = "Card1" }, new Sprite { name = "Card2" }, new Sprite { name = "Card3" }, new Sprite { name = "CardBack" } };

	static void RegisterBossBattle()
	{
		Add(Scene.BossBattle, () => {
			var boss = Obj("BossBattleManager", typeof(BossBattleManager)).GetComponent<BossBattleManager>();
			boss.cardSprite = Cards.Take(3).ToArray();
			GameObject userCards = Obj("userCards"), bossCards = Obj("bossCards");
			boss.userCardImg = new UI2DSprite[6];
			boss.bossCardImg = new UI2DSprite[6];
			for (int i = 0; i < 6; i++)
			{
				GameObject card = Obj(userCards, "card" + i, typeof(UI2DSprite), typeof(SelectCard));
				card.GetComponent<SelectCard>().index = i;
				boss.userCardImg[i] = card.GetComponent<UI2DSprite>();
				boss.bossCardImg[i] = Obj(bossCards, "bossCard" + i, typeof(UI2DSprite)).GetComponent<UI2DSprite>();
				Obj(boss.bossCardImg[i].gameObject, "back", typeof(UI2DSprite)).GetComponent<UI2DSprite>().sprite2D = Cards[3];
			}
			Obj("bossImage", typeof(UI2DSprite), typeof(BossImage));
			GameObject fx = Obj("fxAnimator", typeof(Animator), typeof(BossBattleSFX));
			ClipEvent.Add(fx, "PlayUserAttackSFX", 0.2f, @"^\dHit$");
			ClipEvent.Add(fx, "PlayBossAttackSFX", 0.2f, @"^Boss\dHit$");
			Obj("TutorialPopup", typeof(TutorialPopup));
			Obj("SocialShare", typeof(SocialShareContentHandler)).GetComponent<SocialShareContentHandler>().battle = true;
			GUIManager();
			DevPanels(Scene.BossBattle);
			SceneTutorial(Scene.BossBattle);
		});
	}
}
