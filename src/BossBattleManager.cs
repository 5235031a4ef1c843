/*
 * Runs a turn-based card battle against a boss. Each side holds six cards of three types that beat
 * each other in a cycle, and each turn the user's pick is answered by a random boss pick; the
 * loser of the pair takes damage and the winner's combo grows. InitBattle loads the stats, deals a
 * hand and plays the intro, then starts BattleUpdate, a per-frame coroutine that moves curState
 * from NOT_START through SELECT_CARD and ATTACK to END. UserSelectCard only accepts a pick while
 * busy is false; the card animation sets busy and BattleUpdate clears it once the attack resolves,
 * so one card is taken per turn. HP drops only after the bar animation, and after six turns the
 * hands are dealt again. At END a boss defeat unlocks rewards and shows the win dialog, while a
 * user defeat first offers one continue (ContinueBattle) before Lose shows the loss dialog.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossBattleManager : ManualSingletonMono<BossBattleManager>
{
	/// <summary>
	/// Full-screen sprite whose alpha FadeInOutAnim ramps up and then back down.
	/// </summary>
	public SpriteRenderer cover;
    public GameObject overlay;

	public UIPanel animPanel;
	/// <summary>
	/// Panels pushed to depth -1 by FadeInOutAnim so that animPanel, set to depth 2, draws above
	/// them.
	/// </summary>
	public UIPanel[] ortherPanels;
	/// <summary>
	/// Indexed by a card type's integer value minus one in GetCardSprite.
	/// </summary>
	public Sprite[] cardSprite;

	/// <summary>
	/// Battle phase that BattleUpdate advances; ContinueBattle resets it to NOT_START.
	/// </summary>
	private BossBattleState curState;
	private UserInfo userInfo; 
	public SubArea subAreaInfo; 
	private Boss bossInfo;

	/// <summary>
	/// Live HP values that fall only after the progress bar animation finishes and are clamped at
	/// 0; the full values used for the bar ratio are userInfo.HP and subAreaInfo.BossHP.
	/// </summary>
	private long curUserHP;	
	private long curBossHP;
	
	/// <summary>
	/// Consecutive card wins. A win raises the winner's count and zeroes the other's, while a draw
	/// leaves both unchanged.
	/// </summary>
	private int curUserCombo;
	private int curBossCombo;
	
	/// <summary>
	/// Current hands of six cards, where a played slot becomes CardType.None; curUserCard and
	/// curBossCard hold this turn's picks and are reset to None after each attack.
	/// </summary>
	private CardType[] userCards;
	private CardType curUserCard;
	private CardType[] bossCards;
	private CardType curBossCard;

	public UI2DSprite[] bossCardImg;
	public UI2DSprite[] userCardImg;
	
	
	public UIProgressBar bossProgress;
	public UIProgressBar userProgress;
	
	
	public GameObject bossCombo;
	public GameObject userCombo;
	public GameObject bossDamage;
	public GameObject userDamage;
	public UILabel lblBossHP;
	public UILabel lblUserHP;
	public UILabel lblAtk;
	public UILabel lblDef;
	public UILabel lblHP;
	public UILabel lblDrum;
	public UIButton btnRetreat;
	
	public UI2DSprite curBossCardImg;
	public UI2DSprite curUserCardImg;
	public UI2DSprite bossImage;
	public SpriteRenderer[] bossBlurFX;

	/// <summary>
	/// Number of cards each side has played from the current hand; when it reaches 6 the hands are
	/// dealt again.
	/// </summary>
	private int curTurn;

	public SpriteRenderer[] attackFXs;
	public Animator fxAnimator;
	public GameObject looseFX;
	public Sprite bossAttackFX;
	public Sprite userAttackFX;
	
	public GameObject userStatusBG;
	public GameObject bossStatusBG;
	
	/// <summary>
	/// Blocks UserSelectCard and Retreat while true; it starts true so nothing is accepted before
	/// InitBattle finishes the intro.
	/// </summary>
	private bool busy;
	/// <summary>
	/// Set once the single continue has been used, so a second defeat goes straight to Lose.
	/// </summary>
	private bool isContinue;
	
	/// <summary>
	/// Seven six-card hands in each list. GetCardPattern picks one index that is used for both
	/// lists, so user and boss hands are paired by position.
	/// </summary>
	private List<CardType[]> userCardPatterns;
	private List<CardType[]> bossCardPatterns;
	
	/// <summary>
	/// Clones currently shown for the played cards and for the combo, result and damage labels;
	/// each animation replaces the stored clone and destroys the previous one.
	/// </summary>
	private GameObject newUserCard;
	public GameObject newCombo;
	public GameObject newResult;
	public GameObject newDamage;
	private GameObject newBossCard;

    /// <summary>
    /// True while the WaitingAnim pulse runs, so BattleUpdate never starts a second one.
    /// </summary>
    private bool waitingAnim = false;
    public Animator startBattleAnim;

	public BossBattleManager()
	{
		busy = true;
		// Each pattern holds six cards of the three types. For example, user pattern 1 has one
		// Card1, two Card2 and three Card3, while boss pattern 1 has three Card1, two Card2 and
		// one Card3.
		userCardPatterns = new List<CardType[]>(7);
		userCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card3, CardType.Card3 });
		userCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card3, CardType.Card3, CardType.Card3 });
		userCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card2, CardType.Card3, CardType.Card3 });
		userCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card3, CardType.Card3, CardType.Card3 });
		userCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card2, CardType.Card3 });
		userCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card3, CardType.Card3 });
		userCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card3 });
		
		
		bossCardPatterns = new List<CardType[]>(7);
		bossCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card3, CardType.Card3 });
		bossCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card3 });
		bossCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card3, CardType.Card3 });
		bossCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card2, CardType.Card3 });
		bossCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card1, CardType.Card2, CardType.Card3, CardType.Card3, CardType.Card3 });
		bossCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card2, CardType.Card3, CardType.Card3 });
		bossCardPatterns.Add(new CardType[] { CardType.Card1, CardType.Card2, CardType.Card2, CardType.Card3, CardType.Card3, CardType.Card3 });
	}

	public long CurUserHP
	{
		get { return curUserHP; }
		set { curUserHP = value; }
	}

	public long CurBossHP
	{
		get { return curBossHP; }
		set { curBossHP = value; }
	}

	public bool Busy
	{
		get { return busy; }
		set { busy = value; }
	}
	
	// Use this for initialization
	void Start()
	{
		// Takes the sub-area passed in by the previous screen and falls back to the default one
		// when none was given.
		subAreaInfo = (Navigator.GetParams("sub_area_data", true)) as SubArea;

		if (subAreaInfo == null) {
			subAreaInfo = ScenarioService.GetDefaultSubArea();
		}
		
		// InitBattle runs synchronously up to its first yield, so stats and cards are already set
		// when the lines below run.
		StartCoroutine(InitBattle());
		
		// The retreat button is disabled in the tutorial; Retreat itself also shows its dialog
		// only when no tutorial is running.
		if(TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
		{
			this.btnRetreat.collider.enabled = false;
			this.btnRetreat.isEnabled = false;
		}
		
		this.UpdateUI(1);
	}
	
	/// <summary>
	/// Scales animPanel by screen height divided by width: a ratio up to 1.5 uses 0.8, above 1.5 up
	/// to 1.52 uses 0.7, and taller screens keep their scale. xSign mirrors the X axis; a 640x960
	/// portrait screen has ratio 1.5 and gets 0.8.
	/// </summary>
	private void UpdateUI (int xSign) {
		
		float screenRatio = (float)Screen.height/(float)Screen.width;
		
		
		if(screenRatio <= 1.5f)
		{	
			animPanel.gameObject.transform.localScale = new Vector3(xSign * 0.8f, 0.8f, 0.8f);
		}
		
		if(screenRatio > 1.5f && screenRatio <= 1.52f)
		{
			animPanel.gameObject.transform.localScale = new Vector3(xSign * 0.7f, 0.7f, 0.7f);
		}
	}

	
	/// <summary>
	/// Loads boss and user data, fills the stat labels and HP, deals the first hand and plays the
	/// intro animation; only then does it enable input and start the battle loop.
	/// </summary>
	private IEnumerator InitBattle()
	{
		bossInfo = ScenarioService.GetBossInfo(subAreaInfo.BossId);
		userInfo = UserInfoService.GetUserInfo();
		
		// The tutorial overrides the stats on the loaded objects. With these values a user win
		// deals 10 damage at combo 1 and a boss win deals 5, apart from the random bonus, against
		// 30 HP on each side.
		if(TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
		{
			userInfo.ATK = 10;
			userInfo.DEF = 10;
			userInfo.HP = 30;
			
			subAreaInfo.BossAtk = 15;
			subAreaInfo.BossDef = 2;
			subAreaInfo.BossHP = 30;
		}
		
		lblAtk.text = userInfo.ATK.ToString();
		lblDef.text = userInfo.DEF.ToString();
		lblHP.text = userInfo.HP.ToString();
		// The drum label shows the Soldiers value of the item whose id is userInfo.Taiko.
		lblDrum.text = ItemService.GetItemById(userInfo.Taiko).Soldiers.ToString();
		
		curBossHP = subAreaInfo.BossHP;
		curUserHP = userInfo.HP;
		
		lblBossHP.text = curBossHP.ToString();
		lblUserHP.text = curUserHP.ToString();
		
		GenerateCard();
		
		curState = BossBattleState.NOT_START;

		bossImage.sprite2D = ResManager.Instance.LoadSprite(ResourceType.BOSS_IMG, subAreaInfo.BossId);
		foreach (SpriteRenderer spr in bossBlurFX) {
			spr.sprite = ResManager.Instance.LoadSprite(ResourceType.BOSS_IMG, subAreaInfo.BossId);
		}

        yield return StartCoroutine(StartBattleAnim());

		busy = false;
		curUserCardImg.enabled = false;
		curBossCardImg.enabled = false;
		
		StartCoroutine(BattleUpdate());
	}
	
	/// <summary>
	/// Resets the turn counter and deals a fresh pair of hands by copying the chosen patterns, so
	/// marking played slots as None never alters the templates. It also re-shows the boss card
	/// objects that BossSelectCardAnim hid.
	/// </summary>
	private void GenerateCard()
	{
		curTurn = 0;
		
		int pattern = GetCardPattern();
		
		bossCards = bossCardPatterns[pattern].Clone() as CardType[];
		userCards = userCardPatterns[pattern].Clone() as CardType[];
		
		
		for (int i = 0; i < 6; i++)
		{
			bossCardImg[i].transform.gameObject.SetActive(true);
			bossCardImg[i].sprite2D = GetCardSprite(bossCards[i]);
			userCardImg[i].sprite2D = GetCardSprite(userCards[i]);
		}
	}
	
	private Sprite GetCardSprite(CardType type)
	{
		int index = (int) type - 1;

		return cardSprite[index];
	}
	
	/// <summary>
	/// Resumes after a defeat. It marks the continue as used, consumes a boost item, restores full
	/// user HP, deals new hands and starts a new BattleUpdate, because the previous loop exited at
	/// END. Boss HP and both combos are kept.
	/// </summary>
	public void ContinueBattle()
	{
		isContinue = true;
		
		UserInfoService.DescreaseBoostItem();
		
		CurUserHP = userInfo.HP;
		lblUserHP.text = curUserHP.ToString();
		userProgress.value = 1f;
		
		curState = BossBattleState.NOT_START;
		GenerateCard();
		busy = false;
		
		StartCoroutine(BattleUpdate());
	}
	
	/// <summary>
	/// Per-frame state machine. Each pass handles the current state's transition and then yields a
	/// frame; it exits on END or when either HP reaches zero.
	/// </summary>
	private IEnumerator BattleUpdate()
	{
		while(true)
		{
		if (curState == BossBattleState.END)
		{
			yield break;
		}
		
		if (curUserHP <= 0 || curBossHP <= 0)
		{
			if (curState != BossBattleState.END)
			{
				curState = BossBattleState.END;
				yield break;
			}
		}
		
		// Start of battle: enter card selection and pulse the user status background to prompt a
		// pick.
		if(curState == BossBattleState.NOT_START)
		{
			curState = BossBattleState.SELECT_CARD;

            if (!waitingAnim)
            {
                StartCoroutine("WaitingAnim", userStatusBG);
            }
			
		}
		
		
		// Waits for UserSelectCard to set curUserCard; the boss then picks, and curTurn counts the
		// cards played from the hand.
		if (curState == BossBattleState.SELECT_CARD && curUserCard != CardType.None && curBossCard == CardType.None)
		{
            StopWaitingAnim();
            busy = true;
			yield return StartCoroutine(BossSelectCard());
			curState = BossBattleState.ATTACK;
			curTurn++;
		}
		
		if (curState == BossBattleState.ATTACK)
		{
			busy = true;
			// After DoAttack both picks are cleared, so the next SELECT_CARD pass waits for a new
			// user card.
			yield return StartCoroutine(DoAttack());
			curUserCard = CardType.None;
			curBossCard = CardType.None;
			
			if (curBossHP > 0 && curUserHP > 0)
			{
				// Six turns use up all six slots, so the hands are dealt again; GenerateCard
				// resets curTurn to 0.
				if (curTurn == 6)
				{
					GenerateCard();
                    
				}
				curState = BossBattleState.SELECT_CARD;

                if (!waitingAnim)
                {
                    StartCoroutine("WaitingAnim", userStatusBG);
                }
			}
			else
			{
				curState = BossBattleState.END;

				if(curBossHP <= 0)
				{
                    // Boss defeated: record the win, unlock the sub-area and the item (their
                    // results feed the win dialog), subtract the soldiers passed in as
                    // dead_soldier_num and play the win sequence.
                    UserPlayLogService.UpdateBossBattleWinTimes(1L);
                    
					bool unlockNewArea = ScenarioService.UnlockSubArea(subAreaInfo.Id);
					bool unlockNewItem = ItemService.UnlockItem(subAreaInfo.UnlockItemId);
					
					long deadSoldier = (long)Navigator.GetParams("dead_soldier_num", true);
					UserInfoService.DescreaseSoldier(deadSoldier);
					StartCoroutine(Win(unlockNewArea, unlockNewItem));
                    Application.CaptureScreenshot("battle.png");
				}
				else
				{
					// User defeated: the first defeat offers the continue dialog; after a
					// continue, the loss plays out.
					if(!isContinue)
					{
						UIManager.Instance.ShowDialog(DialogName.UIContinue, null);
					}
					else
					{
						StartCoroutine(Lose());
					}
				}
			}
			
			// Clears busy only after the attack, result and fade animations have all finished,
			// which re-enables card input.
			busy = false;
		}
		yield return null;
		}
	}
	
	/// <summary>
	/// Hides the card and combo clones, plays the win sound and animation, waits 3.5 s and opens
	/// the result dialog with the win flag and both unlock flags.
	/// </summary>
	private IEnumerator Win(bool unlockArea, bool unlockItem)
	{
		newCombo.SetActive(false);
		newBossCard.SetActive(false);
		newUserCard.SetActive(false);
		
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.WIN);
		fxAnimator.Play("Win");
		yield return new WaitForSeconds(3.5f);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		
		data.Add("res", BattleResult.WIN);
		data.Add("unlock_area", unlockArea);
		data.Add("unlock_item", unlockItem);

		UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, data);
	}

	public void LooseBattle()
	{
		StartCoroutine(Lose());
	}
	
	/// <summary>
	/// Records the loss, shows the lose effect for 2.4 s and opens the result dialog with the dead
	/// soldier count.
	/// </summary>
	private IEnumerator Lose()
	{
        UserPlayLogService.UpdateBossBattleLoseTimes(1L);

		newCombo.SetActive(false);
		newBossCard.SetActive(false);
		newUserCard.SetActive(false);
		
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.LOSE);
		looseFX.SetActive(true);
		yield return new WaitForSeconds(2.4f);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		
		data.Add("res", BattleResult.LOOSE);
		data.Add("num", (long)Navigator.GetParams("dead_soldier_num", true));
		
		UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, data);

	}
	
	/// <summary>
	/// Resolves the turn. CanWin decides the winner; equal cards are a draw that leaves both combos
	/// unchanged, and any other pair is a boss win. The matching result label plays. On a win or a
	/// loss the winner's card is enlarged and the attack animation applies the damage, and both
	/// played cards fade out at the end.
	/// </summary>
	private IEnumerator DoAttack()
	{
		bool userWin = false;

		if (CanWin(curUserCard, curBossCard) && curUserCard != curBossCard)
		{
			userWin = true;
			curUserCombo++;
			curBossCombo = 0;

            UserPlayLogService.UpdateCardWinTimes();
            UserPlayLogService.UpdateHighestCombo(curUserCombo);
		}
		else if (!CanWin(curUserCard, curBossCard) && curUserCard != curBossCard)
		{
			curUserCombo = 0;
			curBossCombo++;

            UserPlayLogService.UpdateCardLooseTimes();
            UserPlayLogService.UpdateHighestComboBoss(curBossCombo);
		}

		// Draw branch: no damage, only the result label and a one-second pause.
		if (!userWin && (curUserCard == curBossCard))
		{
            UserPlayLogService.UpdateCardDrawTimes();

			StartCoroutine(ResultAnim(newResult.transform.localPosition, "あいこ"));
			yield return new WaitForSeconds(1f);
		}
		else if (userWin && (curUserCard != curBossCard))
		{
			StartCoroutine(ResultAnim(newResult.transform.localPosition, "勝ち"));

			long userDamage = CalculateDamage(userInfo.ATK, subAreaInfo.BossDef, curUserCombo, userWin);

			StartCoroutine(WinCardAnim(true));
			yield return new WaitForSeconds(1f);
			yield return StartCoroutine(UserAttackAnimation(userDamage, curUserCombo));
		}
		else
		{
			StartCoroutine(ResultAnim(newResult.transform.localPosition, "負け"));

			// Boss damage passes win as false, so unlike the user's damage it is never doubled.
			long bossDamage = CalculateDamage(subAreaInfo.BossAtk, userInfo.DEF, curBossCombo, false);
			
			StartCoroutine(WinCardAnim(false));
			yield return new WaitForSeconds(1f);
			yield return StartCoroutine(BossAttackAnimation(bossDamage, curBossCombo));
		}
		
		yield return StartCoroutine(FadeOutCardAnim());
		
	}

	/// <summary>
	/// Base damage is atk/2 - def/4 with integer division. From combo 2 it gains 20% per extra
	/// combo; then a truncated random value from 0 to damage/16+1 is added, the result is clamped
	/// to at least 1 and doubled when win is set. Example: atk 40, def 8 and combo 3 give 20-2=18,
	/// then 18*140/100=25 and variance 25/16+1=2, so 25 to 27, doubled to 50 to 54 for a user win.
	/// </summary>
	private long CalculateDamage(long atk, long def, int combo, bool win)
	{
		long damage = atk / 2 - def / 4;
		
		if (combo > 1)
		{
			damage = damage * (100 + ((combo - 1) * 20));
			damage /= 100;
		}
		
		long varianceRange = damage / 16 + 1;
		long res = damage + (long)UnityEngine.Random.Range(0f, (float)varianceRange);

		if (res < 1)
		{
			res = 1;
		}

		if (win)
		{
			res *= 2;
		}
		
		return res;
	}
	
	/// <summary>
	/// Enlarges the winner's played card to 1.5x over 0.25 s.
	/// </summary>
	private IEnumerator WinCardAnim(bool win)
	{
		if (win)
		{
			TweenScale.Begin(newUserCard, 0.25f, new Vector3(1.5f, 1.5f, 1f));
		}
		else
		{
			TweenScale.Begin(newBossCard, 0.25f, new Vector3(1.5f, 1.5f, 1f));
		}
		yield return new WaitForSeconds(0.25f);
	}
	
	/// <summary>
	/// Sets up the user-side effect: the effects move to y 400, the panels keep a positive X scale
	/// and the boss image is unmirrored. The flash, combo label and damage label run alongside the
	/// hit animation, and boss HP is reduced only after the bar has animated.
	/// </summary>
	private IEnumerator UserAttackAnimation(long damage, int combo)
	{
		foreach (SpriteRenderer spr in attackFXs) {
			spr.transform.localPosition = new Vector3(spr.transform.localPosition.x, 400f, 0f);
		}

		float screenRatio = (float)Screen.height/(float)Screen.width;
		
		
		if(screenRatio <= 1.5f)
		{	
			animPanel.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		else
		{
			this.fxAnimator.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		
		if(screenRatio > 1.5f && screenRatio <= 1.52f)
		{
			animPanel.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		}
		
		bossImage.transform.localScale = new Vector3(1f, 1f, 1f);
		
		foreach (SpriteRenderer spr in attackFXs) {
			spr.sprite = userAttackFX;
		}
		
		// The combo sound plays from the third consecutive win onward.
		if (combo > 2)
		{
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.COMBO);
		}
		
		StartCoroutine(Flash(bossStatusBG, combo));
		StartCoroutine(ComboAnim(userCombo.transform.localPosition, combo));
		StartCoroutine(DamageAnim(bossDamage.transform.localPosition, damage));
		yield return StartCoroutine(AttackAnim(combo, false));
		
		Logger.d(" BEFORE ==> BOSS HP: " + subAreaInfo.BossHP + " => Current Hp: " + curBossHP + " => Damage: " + damage + " => New Hp: " + (curBossHP - damage) + " => Process bar val: " + bossProgress.value + " => Lable HP: " + lblBossHP.text);
		// The bar ratio uses subAreaInfo.BossHP as the full value. The label is rewritten with the
		// exact clamped HP afterwards because the animated steps can overshoot.
		yield return StartCoroutine(ProgressChange(subAreaInfo.BossHP, curBossHP, curBossHP - damage, bossProgress, lblBossHP));
		Logger.d(" AFTER ==> BOSS HP: " + subAreaInfo.BossHP + " => Current Hp: " + curBossHP + " => New Hp: " + (curBossHP - damage) + " => Process bar val: " + bossProgress.value + " => Lable HP: " + lblBossHP.text);

		curBossHP -= damage;
		
		if (curBossHP < 0)
		{
			curBossHP = 0;
		}
		
		lblBossHP.text = curBossHP.ToString();
		curBossCardImg.sprite2D = null;
		curUserCardImg.sprite2D = null;
	}
	
	/// <summary>
	/// Mirror of UserAttackAnimation: the effects sit at y 120, the panel, effect animator and boss
	/// image are flipped to negative X, and the user's bar shakes while the boss's hit plays.
	/// </summary>
	private IEnumerator BossAttackAnimation(long damage, int combo)
	{
		foreach (SpriteRenderer spr in attackFXs) {
			spr.transform.localPosition = new Vector3(spr.transform.localPosition.x, 120f, 0f);
		}
		
		float screenRatio = (float)Screen.height/(float)Screen.width;
		
		
		if(screenRatio <= 1.5f)
		{	
			animPanel.gameObject.transform.localScale = new Vector3(-0.8f, 0.8f, 0.8f);
		}
		else
		{
			this.fxAnimator.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		
		if(screenRatio > 1.5f && screenRatio <= 1.52f)
		{
			animPanel.gameObject.transform.localScale = new Vector3(-0.7f, 0.7f, 0.7f);
		}
		
		bossImage.transform.localScale = new Vector3(-1f, 1f, 1f);
		
		Shake(userProgress.gameObject);

		foreach (SpriteRenderer spr in attackFXs) {
			spr.sprite = bossAttackFX;
		}
		
		StartCoroutine(DamageAnim(userDamage.transform.localPosition, damage));
		
		if (combo > 2)
		{
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.COMBO);
		}
		
		StartCoroutine(Flash(userStatusBG, combo));
		StartCoroutine(ComboAnim(bossCombo.transform.localPosition, combo));
		yield return StartCoroutine(AttackAnim(combo, true));
		yield return StartCoroutine(ProgressChange(userInfo.HP, curUserHP, curUserHP - damage, userProgress, lblUserHP));

		curUserHP -= damage;
		
		if (curUserHP < 0)
		{
			curUserHP = 0;
		}
		
		lblUserHP.text = curUserHP.ToString();
		
		curBossCardImg.sprite2D = null;
		curUserCardImg.sprite2D = null;
	}
	
	/// <summary>
	/// Clamps the hit count to 1..6 and plays the matching state, from 1Hit to 6Hit, with a Boss
	/// prefix for the boss. Rebind resets the animator first, and the one-frame yield lets the
	/// newly played state become current before its length is read for the wait.
	/// </summary>
	private IEnumerator AttackAnim(int hit, bool boss = false)
	{
		if (hit > 6)
		{
			hit = 6;
		}
		if (hit == 0)
		{
			hit = 1;
		}
	
		fxAnimator.Rebind();
		if (boss)
		{
			fxAnimator.Play ("Boss" + hit.ToString() + "Hit");
		}
		else
		{
			fxAnimator.Play (hit.ToString() + "Hit");
		}
		yield return null;

		yield return new WaitForSeconds(fxAnimator.GetCurrentAnimatorStateInfo(0).length);
	}
	
	/// <summary>
	/// Counts the label and bar down from oldVal to newVal. Small drops use 1 HP per step spread
	/// over 0.5 s; for example, 5 damage gives 0.1 s steps. Drops above 25 use 0.02 s steps of
	/// drop/25 HP with integer division, so 100 gives steps of 4 and 30 gives steps of 1 over 0.6
	/// s. The count stops early at 0, and the method also sets busy.
	/// </summary>
	private IEnumerator ProgressChange(long orgVal, long oldVal, long newVal, UIProgressBar pBar, UILabel lblVal)
	{
		busy = true;

		float step = 0.5f / (oldVal - newVal);
		int stepVal = 1;

		if (step < 0.02f)
		{
			step = 0.02f;
			stepVal = Mathf.CeilToInt((oldVal - newVal) / 25);
		}
		long hp = oldVal;
		while (hp > newVal)
		{
			hp -= stepVal;
			pBar.value = (float)hp / orgVal;
			
			if (hp < 0)
			{
				hp = 0;
			}
			
			lblVal.text = hp.ToString();
			
			if (hp == 0)
			{
				yield break;
			}
			yield return new WaitForSeconds(step);
		}
	}
	
	/// <summary>
	/// Returns the index into both pattern lists via ProportionValue.ChooseByRandom. The tutorial
	/// chooses between patterns 1, 5 and 6 with proportions 0.34, 0.33 and 0.33; otherwise pattern
	/// 0 gets 0.82 and each other pattern gets 0.03.
	/// </summary>
	public int GetCardPattern()
	{
		if(TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
		{
			ProportionValue<int>[] values = new ProportionValue<int>[3];
			values[0] = ProportionValue.Create<int>(0.34f, 1);
			values[1] = ProportionValue.Create<int>(0.33f, 5);
			values[2] = ProportionValue.Create<int>(0.33f, 6);
			
			return ProportionValue.ChooseByRandom<int>(values);
		}
		else
		{
			ProportionValue<int>[] values = new ProportionValue<int>[7];
			values[0] = ProportionValue.Create<int>(0.82f, 0);
			values[1] = ProportionValue.Create<int>(0.03f, 1);
			values[2] = ProportionValue.Create<int>(0.03f, 2);
			values[3] = ProportionValue.Create<int>(0.03f, 3);
			values[4] = ProportionValue.Create<int>(0.03f, 4);
			values[5] = ProportionValue.Create<int>(0.03f, 5);
			values[6] = ProportionValue.Create<int>(0.03f, 6);
			
			return ProportionValue.ChooseByRandom<int>(values);
		}
		
	}
	
	/// <summary>
	/// Draws random slots until it finds an unplayed one, so at least one card must be left; the
	/// six-turn redeal keeps that true. In the tutorial it retries up to 100 draws for a card that
	/// the user's pick beats and otherwise takes the last draw, redrawing if that slot was already
	/// played. The chosen slot is then animated, its sprite moved to the current-card image and the
	/// slot marked None.
	/// </summary>
	public IEnumerator BossSelectCard()
	{
		CardType type = CardType.None;
		int index = 0;
		while (type == CardType.None)
		{
			if(TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
			{
				int count = 0;
				do
				{
					index = UnityEngine.Random.Range(0, 6);
					type = bossCards[index];
					count ++;
					if(count == 100)
					{
						break;
					}
				}while(!CanWin(curUserCard, type) && count < 100);
			}
			else
			{
				index = UnityEngine.Random.Range(0, 6);
				type = bossCards[index];
			}
			
		}
		
		yield return StartCoroutine(BossSelectCardAnim(bossCardImg[index].gameObject));
		
		curBossCardImg.sprite2D = bossCardImg[index].sprite2D;
		bossCardImg[index].sprite2D = null;
		curBossCard = bossCards[index];
		bossCards[index] = CardType.None;
	}

	/// <summary>
	/// Card1 beats Card2, Card2 beats Card3 and Card3 beats Card1; equal cards or None give false.
	/// </summary>
	public bool CanWin(CardType attacker, CardType defender)
	{
		if ((attacker == CardType.Card1 && defender == CardType.Card2)
		    || (attacker == CardType.Card2 && defender == CardType.Card3)
		    || (attacker == CardType.Card3 && defender == CardType.Card1))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Entry point for the user's card choice by hand slot. It is ignored while busy or when either
	/// side is out of HP. Starting UserSelectCardAnim sets busy at once, so a second tap in the
	/// same turn is rejected.
	/// </summary>
	public void UserSelectCard(int index)
	{
		if (busy || curBossHP <= 0 || curUserHP <=0)
		{
			return;
		}

		StartCoroutine(UserSelectCardAnim(userCardImg[index].gameObject));
		userCardImg[index].sprite2D = null;
		curUserCard = userCards[index];
		userCards[index] = CardType.None;
	}
	
	/// <summary>
	/// Clones the slot under the same parent without its SelectCard component and moves the clone
	/// to the current-card position. A half-transparent trail follows it and is removed after 0.3
	/// s, and the previous turn's clone is destroyed.
	/// </summary>
	private IEnumerator UserSelectCardAnim(GameObject src)
	{
		busy = true;
		
		GameObject oldCard = newUserCard;
		newUserCard = NGUITools.AddChild(src.transform.parent.gameObject, src);
		newUserCard.transform.localPosition = src.transform.localPosition;
		Destroy(newUserCard.GetComponent<SelectCard>());
		
		yield return new WaitForSeconds(0.125f);

		TweenPosition.Begin(newUserCard, 0.2f, curUserCardImg.transform.localPosition);
		
		GameObject trailCard = NGUITools.AddChild(src.transform.parent.gameObject, src);
		trailCard.transform.localPosition = src.transform.localPosition;
		TweenColor.Begin(trailCard, 0f, new Color(1,1,1,0.5f));
		TweenPosition.Begin(trailCard, 0.3f, curUserCardImg.transform.localPosition);
		
		yield return new WaitForSeconds(0.3f);
		NGUITools.Destroy(trailCard);
		
		if (oldCard != null)
		{
			NGUITools.Destroy(oldCard);
		}
	}

    /// <summary>
    /// Cross-fades the combo label: the current label slides up 30 and fades, while a transparent
    /// clone starts 20 below and slides into place, then becomes newCombo. Combo 0 shows nothing.
    /// </summary>
    private IEnumerator ComboAnim(Vector3 orgPos, int combo)
	{
		if (combo == 0)
		{
			yield break;
		}
		
		GameObject oldCombo = newCombo;
		oldCombo.transform.localPosition = orgPos;
		
		Vector3 oldPos = orgPos;
		oldPos.y += 30;
		
		Vector3 newPos = orgPos;
		newPos.y -= 20;

		UILabel lblNew = NGUITools.AddChild(oldCombo.transform.parent.gameObject, oldCombo).GetComponent<UILabel>();

		lblNew.name = "combolabel";
		lblNew.transform.localPosition = newPos;
		lblNew.color = Color.clear;
		
		lblNew.text = combo.ToString() + "連勝";
		
		TweenPosition.Begin(oldCombo, 0.2f, oldPos);
		TweenColor.Begin(oldCombo, 0.2f, new Color(1,1,1,0));
		
		TweenPosition.Begin(lblNew.gameObject, 0.25f, orgPos);
		TweenColor.Begin(lblNew.gameObject, 0.25f, Color.white);
		
		yield return new WaitForSeconds(0.25f);
		
		NGUITools.Destroy(oldCombo);
		newCombo = lblNew.gameObject;
	}

	/// <summary>
	/// Same cross-fade as ComboAnim for the result text, which then stays visible for one second
	/// and fades out. The stored label is reset to white first because the previous call left it
	/// transparent.
	/// </summary>
	private IEnumerator ResultAnim(Vector3 orgPos, string result)
	{
		GameObject oldResult = newResult;
		TweenColor.Begin(oldResult, 0, Color.white);
		oldResult.transform.localPosition = orgPos;
		
		Vector3 oldPos = orgPos;
		oldPos.y += 30;
		
		Vector3 newPos = orgPos;
		newPos.y -= 20;

		UILabel lblNew = NGUITools.AddChild(oldResult.transform.parent.gameObject, oldResult).GetComponent<UILabel>();
		
		lblNew.name = "combolabel";
		lblNew.transform.localPosition = newPos;
		lblNew.color = Color.clear;
		
		lblNew.text = result;
		
		TweenPosition.Begin(oldResult, 0.2f, oldPos);
		TweenColor.Begin(oldResult, 0.2f, new Color(1,1,1,0));
		
		TweenPosition.Begin(lblNew.gameObject, 0.25f, orgPos);
		TweenColor.Begin(lblNew.gameObject, 0.25f, Color.white);
		
		yield return new WaitForSeconds(0.25f);
		
		NGUITools.Destroy(oldResult);
		newResult = lblNew.gameObject;
		
		yield return new WaitForSeconds(1f);
		TweenColor.Begin(newResult, 0.2f, Color.clear);
	}
	
	/// <summary>
	/// Writes the damage onto the current label at orgPos and floats it up 30 while fading. A clone
	/// left at the raised position carries the same text, is faded out 0.2 s later and becomes
	/// newDamage, ready to be repositioned next time.
	/// </summary>
	private IEnumerator DamageAnim(Vector3 orgPos, long dmg)
	{
		GameObject oldDamage = newDamage;
		
		oldDamage.transform.localPosition = orgPos;

		UILabel lblOld = oldDamage.GetComponent<UILabel>();
		lblOld.text = dmg.ToString();
		lblOld.color = new Color(1f, 0.04f, 0.65f, 1f);
		
		
		Vector3 targetPos = orgPos;
		targetPos.y += 30;
		
		UILabel lblNew = NGUITools.AddChild(oldDamage.transform.parent.gameObject, oldDamage).GetComponent<UILabel>();
		
		lblNew.name = "damagelabel";
		lblNew.transform.localPosition = targetPos;
		
		yield return new WaitForSeconds(0.25f);
		
		TweenPosition.Begin(oldDamage, 0.25f, targetPos);
		TweenColor.Begin(oldDamage, 0.25f, new Color(1f, 0.04f, 0.65f, 0));

		yield return new WaitForSeconds(0.2f);
		
		TweenPosition.Begin(lblNew.gameObject, 0.25f, targetPos);
		TweenColor.Begin(lblNew.gameObject, 0.25f, new Color(1f, 0.04f, 0.65f, 0));

		yield return new WaitForSeconds(0.25f);
		
		NGUITools.Destroy(oldDamage);
		
		newDamage = lblNew.gameObject;
	}

	/// <summary>
	/// Flashes the target red combo+1 times at 0.1 s each, treating combo 0 as 1; combo 3 gives
	/// four flashes lasting 0.4 s.
	/// </summary>
	private IEnumerator Flash(GameObject target, int combo)
	{
		if (combo == 0)
		{
			combo = 1;
		}
		
		for (int i=0; i<combo+1;++i)
		{
			TweenColor.Begin(target, 0.075f, new Color(1f, 0, 0, 0.75f));
			yield return new WaitForSeconds(0.075f);
			TweenColor.Begin(target, 0.025f, Color.clear);
			yield return new WaitForSeconds(0.025f);
		}
	}

	/// <summary>
	/// Shakes the target in local space by up to 40 units on X and Y for 0.5 s.
	/// </summary>
	private void Shake(GameObject target)
	{
		iTween.ShakePosition(target, iTween.Hash("amount", new Vector3(40f, 40f, 0f), "time", 0.5f, "islocal", true));
	}
	
	/// <summary>
	/// Pops the boss card clone to 1.2x and back, hides the source slot and moves the clone to the
	/// current-card position with a trail. After 0.2 s it hides the clone's first child, and at the
	/// end it destroys the previous clone.
	/// </summary>
	private IEnumerator BossSelectCardAnim(GameObject src)
	{
		GameObject oldCard = newBossCard;

		newBossCard = NGUITools.AddChild(src.transform.parent.gameObject, src);
		newBossCard.transform.localPosition = src.transform.localPosition;

		TweenScale.Begin(newBossCard, 0.05f, new Vector3(1.2f, 1.2f, 1f));
		yield return new WaitForSeconds(0.05f);
		TweenScale.Begin(newBossCard, 0.05f, Vector3.one);
		yield return new WaitForSeconds(0.05f);

		src.SetActive(false);
		
		TweenPosition.Begin(newBossCard, 0.175f, curBossCardImg.transform.localPosition);
		
		GameObject trailCard = NGUITools.AddChild(src.transform.parent.gameObject, src);
		trailCard.transform.localPosition = src.transform.localPosition;
		TweenColor.Begin(trailCard, 0f, new Color(1,1,1,0.5f));
		TweenPosition.Begin(trailCard, 0.35f, curBossCardImg.transform.localPosition);
		
		yield return new WaitForSeconds(0.2f);
		
		newBossCard.transform.GetChild(0).gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.1f);
		NGUITools.Destroy(trailCard);
		
		if (oldCard != null)
		{
			NGUITools.Destroy(oldCard);
		}
	}
	
	/// <summary>
	/// Pulses the target's alpha between 0.5 and 0 every 0.75 s until StopWaitingAnim stops it by
	/// name, which is why it is started with a string.
	/// </summary>
	private IEnumerator WaitingAnim(GameObject target)
	{
        waitingAnim = true;
		while (true)
		{
			TweenColor.Begin(target, 0.75f, new Color(0.66f, 1f, 0.47f, 0.5f));
			yield return new WaitForSeconds(0.75f);
			TweenColor.Begin(target, 0.75f, new Color(0.66f, 1f, 0.47f, 0f));
			yield return new WaitForSeconds(0.75f);
		}
	}

    /// <summary>
    /// Also clears both status backgrounds at once, since Flash and the pulse leave them tinted.
    /// </summary>
    private void StopWaitingAnim()
    {
        StopCoroutine("WaitingAnim");

        waitingAnim = false;
        TweenColor.Begin(userStatusBG, 0f, Color.clear);
        TweenColor.Begin(bossStatusBG, 0f, Color.clear);
    }

	/// <summary>
	/// Floats both current card clones up 30 and fades them over 0.2 s; they are destroyed only
	/// when the next pick replaces them.
	/// </summary>
	private IEnumerator FadeOutCardAnim()
	{
		GameObject oldCard = newBossCard;
		if (oldCard != null)
		{
			Vector3 fadeOutPos = oldCard.transform.localPosition;
			fadeOutPos.y += 30;
			
			TweenPosition.Begin(oldCard, 0.2f, fadeOutPos);
			TweenColor.Begin(oldCard, 0.2f, new Color(1,1,1,0));
		}
		
		oldCard = newUserCard;
		if (oldCard != null)
		{
			Vector3 fadeOutPos = oldCard.transform.localPosition;
			fadeOutPos.y += 30;
			
			TweenPosition.Begin(oldCard, 0.2f, fadeOutPos);
			TweenColor.Begin(oldCard, 0.2f, new Color(1,1,1,0));
		}
		
		yield return new WaitForSeconds(0.25f);
	}
	
	/// <summary>
	/// Ignored after the battle has ended or while a turn is resolving; outside the tutorial it
	/// asks for confirmation.
	/// </summary>
	public void Retreat()
	{
		if (curState == BossBattleState.END || busy)
		{
			return;
		}
		
		if(TutorialController.CurrentType == TutorialType.NONE)
		{
			GUIMessageDialog.Show(ConfirmReturnMypage, "退却します。\nよろしいですか？", GameMessageBox.MessageBoxButtons.YesNo, "本当にいいの・・?", NavFace.F3, -1f, true, NGUIText.Alignment.Center, -1);
		}
	}

    /// <summary>
    /// Yes reports a loss with the dead soldier count and records the retreat; any other answer
    /// just closes the message box. The method always returns true.
    /// </summary>
    public bool ConfirmReturnMypage(GameMessageBox.DialogResult res)
    {
        if (res == GameMessageBox.DialogResult.Yes)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("res", BattleResult.LOOSE);
            data.Add("num", Navigator.GetParams("dead_soldier_num", true));

            UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, data);

            UserPlayLogService.UpdateBossRetreatTimes();
        }
        else
        {
            UIManager.Instance.HideDialog(DialogName.MessageBox, null);
        }
        return true;
    }

    /// <summary>
    /// Plays the boss appearance sound and the intro animation, then waits 1.02 s; InitBattle waits
    /// for this before enabling input.
    /// </summary>
    public IEnumerator StartBattleAnim()
    {
        SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BOSS_APPEAR);
        startBattleAnim.Play("StartBossBattleAnim");
        yield return new WaitForSeconds(1.02f);
    }

    public void HideBoss()
    {
        TweenColor.Begin(bossImage.gameObject, 1f, Color.clear);
    }

    public void HideBossImmediately()
    {
        TweenColor.Begin(bossImage.gameObject, 0f, Color.clear);
    }

    public void ShowBoss()
    {
        TweenColor.Begin(bossImage.gameObject, 0f, Color.white);
    }

    public void FadeAnim()
    {
        StartCoroutine(FadeInOutAnim());
    }

    /// <summary>
    /// Brings animPanel above the other panels and fades the cover in over 20 steps of 0.05 s, from
    /// alpha 0 to 0.95. It then stops the effect animator, moves the boss image to (0, 185) and
    /// shows the overlay before fading the cover back from 1 down to 0.05.
    /// </summary>
    public IEnumerator FadeInOutAnim()
    {
        animPanel.depth = 2;
        foreach (UIPanel panel in ortherPanels)
        {
            panel.depth = -1;
        }

        for (int i = 0; i < 20; i++)
        {
            cover.color = new Color(1f, 1f, 1f, i / 20f);
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(0.1f);

        fxAnimator.enabled = false;
        bossImage.gameObject.transform.localPosition = new Vector3(0f, 185f, 0f);
        overlay.SetActive(true);

        for (int i = 20; i > 0; i--)
        {
            cover.color = new Color(1f, 1f, 1f, i / 20f);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.1f);
    }
}
