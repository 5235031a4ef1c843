/*
 * Runs one troop battle from set-up to result. InitBattle reads both troop counts, builds up to 50
 * figures per side, marches them in and starts BattleUpdate, a loop that alternates player and
 * enemy turns. Player hits come from AttackButton or, on auto, from the loop; enemy hits run
 * inside DoEnemyAttack. Every hit goes through UpdateSoldiers, which lowers the counts, removes
 * figures and moves the bar, and starts EndBattleAnim when a side reaches zero. The isReady and
 * isPaused flags gate input and freeze the loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BattleManager : ManualSingletonMono<BattleManager> {

  public GameObject enemyPref;
  public GameObject userPref;
  public GameObject soldierRoot;
  public UIGrid userRoot;
  public UIGrid enemyRoot;
  public UIProgressBar progress;
  public UILabel lblUserHP;
  public UILabel lblEnemyHP;
  public UI2DSprite drum;
  public UIButton btnRetreat;
  public GameObject statusBar;
  /// <summary>
  /// Sub-area being fought; its EnemyNum is the enemy's starting count and may be overwritten in
  /// InitBattle.
  /// </summary>
  public SubArea subAreaData;

  private List<GameObject> userSoldiers;
  private List<GameObject> enemySoldiers;
  private UserInfo userInfo;
  /// <summary>
  /// Resting local positions of the two formations; every lunge moves away from one of these and
  /// back to it.
  /// </summary>
  public Vector3 ENEMY_ORG_POS = new Vector3(45f, -400f, 0f);
  public Vector3 USER_ORG_POS = new Vector3(-45f, -400f, 0f);

  /// <summary>
  /// Live troop counts; they start at the player's soldiers and the sub-area's EnemyNum and are
  /// clamped at zero after each hit.
  /// </summary>
  private long curUserSoldier;
  public long CurUserSoldier {
    get { return curUserSoldier; }
    set { curUserSoldier = value; }
  }

  private long curEnemySoldier;
  public long CurEnemySoldier {
    get { return curEnemySoldier; }
    set { curEnemySoldier = value; }
  }

  /// <summary>
  /// Most figures drawn per side; above this, each figure stands for a share of the troops.
  /// </summary>
  public const int SOLDIER_DISPLAY_LIMIT = 50;
  private int maxEnemyImg;
  private int maxUserImg;

  /// <summary>
  /// Turn phase read by BattleUpdate; NOT_START is handed over to PLAYER_TURN on the loop's first
  /// pass.
  /// </summary>
  private BattleState curState;

  public const float MAX_CENTER_LINE = 215;
  public const float CENTER_LINE_OFFSET = 10;
  public const float DEFAULT_TIME_SCALE = 1;
  public const float MAX_TIME_SCALE = 3;

  /// <summary>
  /// Hits left in the current turn; set when a turn starts and decremented after every lunge.
  /// </summary>
  private int userAttackTimes;
  private int enemyAttackTimes;
  public const float ATTACK_TIME = 0.1f;
  public const float IDLE_TIME = 0.15f;
  public const float IDLE_OFFSET = 10f;
  public GameObject attackFXPref;
  /// <summary>
  /// True while a player lunge is running, so a second drum tap cannot start an overlapping one.
  /// </summary>
  bool playerAttack;

  void Start() {
    subAreaData = Navigator.GetParams("sub_area_data", true) as SubArea;

    // Falls back to the default sub-area when none was passed to the scene.
    if (subAreaData == null) {
      subAreaData = ScenarioService.GetDefaultSubArea();
    }

    StartCoroutine(InitBattle());

    // Retreat is disabled for event battles and the soldier-battle tutorial, so those must be
    // fought to the end.
    if ((string)Navigator.GetParams("event") == "true" || TutorialController.CurrentType == TutorialType.SOLDIER_BATTLE) {
      btnRetreat.collider.enabled = false;
      btnRetreat.isEnabled = false;
    }

    NendAdIcon adIcon = NendUtils.GetIconComponent("NendAdIcon");
    adIcon.Hide();
  }


  public GameObject btnAuto;
  bool isAuto;
  /// <summary>
  /// Auto lets BattleUpdate run player hits by itself and doubles game speed; it is refused before
  /// the armies are ready, has no way to switch off here, and EndBattleAnim or a confirmed retreat
  /// restores the time scale.
  /// </summary>
  public void TurnOnAuto() {
    if (isAuto || !isReady) {
      return;
    }

    isAuto = true;
    Time.timeScale = 2;
  }

  /// <summary>
  /// isPaused freezes both turn loops while the retreat dialog is up; isReady is false during
  /// set-up, enemy turns and after the result, and blocks drum, auto and retreat.
  /// </summary>
  bool isPaused;
  bool isReady;

  private IEnumerator InitBattle() {
    if (TutorialController.CurrentType == TutorialType.SOLDIER_BATTLE) {
      btnAuto.SetActive(false);
    }

    isReady = false;
    yield return new WaitForSeconds(0.1f);

    userInfo = UserInfoService.GetUserInfo();
    // Event battles scale the enemy to 10-29 percent of the player's soldiers, e.g. 1000 soldiers
    // and a roll of 20 give 20*1000/100 = 200 enemies.
    if ((string)Navigator.GetParams("event") == "true") {
      subAreaData.EnemyNum = UnityEngine.Random.Range(10, 30) * userInfo.Soldiers / 100;
    }
    else if (subAreaData.Id == 1) {
      subAreaData.EnemyNum = 10;
    }

    drum.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.DRUM_IMG, userInfo.Taiko);
    drum.GetComponentInParent<UIButton>().normalSprite2D = drum.sprite2D;
    drum.MakePixelPerfect();

    // Drum sprites numbered 79 to 88 are drawn smaller than the others.
    if (userInfo.Taiko >= 79 && userInfo.Taiko <= 88) {
      drum.transform.localScale = new Vector3(0.7f, 0.7f, 1);
    }
    else {
      drum.transform.localScale = new Vector3(1.5f, 1.5f, 1);
    }

    enemySoldiers = new List<GameObject>();
    // Figures are capped at the display limit: 200 enemies give 50 figures, 30 give 30.
    int enemyNum = subAreaData.EnemyNum < SOLDIER_DISPLAY_LIMIT ? (int)subAreaData.EnemyNum : SOLDIER_DISPLAY_LIMIT;
    maxEnemyImg = enemyNum;
    for (int i = 0; i < maxEnemyImg; i++) {
      GameObject enemy = NGUITools.AddChild(enemyRoot.gameObject, enemyPref);
      enemyRoot.AddChild(enemy.transform);
      enemySoldiers.Add(enemy);
    }

    // Rebuilds the list in blocks of five with each block reversed, e.g. indexes 0-9 become
    // 4,3,2,1,0,9,8,7,6,5; UpdateSoldiers removes from the front, so this order sets which figures
    // vanish first. A final block of fewer than five is reversed the same way.
    List<GameObject> sortedList = new List<GameObject>();
    for (int i = 0; i < enemySoldiers.Count; i += 5) {
      for (int j = Math.Min(i + 4, enemySoldiers.Count - 1); j >= i; j--) {
        sortedList.Add(enemySoldiers[j]);
      }
    }

    enemySoldiers = sortedList;
    // Turning the grid off keeps it from laying the children out again over the jittered
    // positions.
    enemyRoot.GetComponent<UIGrid>().enabled = false;
    foreach (GameObject enemy in enemySoldiers) {
      enemy.transform.localPosition = RandomPos(enemy.transform.localPosition);
    }

    userSoldiers = new List<GameObject>();
    int userNum = userInfo.Soldiers < SOLDIER_DISPLAY_LIMIT ? (int)userInfo.Soldiers : SOLDIER_DISPLAY_LIMIT;
    maxUserImg = userNum;
    for (int i = 0; i < maxUserImg; i++) {
      GameObject userSoldier = NGUITools.AddChild(userRoot.gameObject, userPref);
      userRoot.AddChild(userSoldier.transform);
      userSoldiers.Add(userSoldier);
    }

    userRoot.GetComponent<UIGrid>().enabled = false;
    foreach (GameObject user in userSoldiers) {
      user.transform.localPosition = RandomPos(user.transform.localPosition);
    }

    // Enemies march in from the right and the player's troops from the left; the two-second wait
    // lets the march play before the counts go live.
    StartCoroutine(StartBattleAnim(enemySoldiers, 360f));
    StartCoroutine(StartBattleAnim(userSoldiers, -360f));

    yield return new WaitForSeconds(2.0f);

    curUserSoldier = userInfo.Soldiers;
    curEnemySoldier = subAreaData.EnemyNum;
    curState = BattleState.NOT_START;
    lblUserHP.text = GameUtil.FormatNumber(curUserSoldier);
    lblEnemyHP.text = GameUtil.FormatNumber(curEnemySoldier);
    StartCoroutine(BattleUpdate());
    isReady = curState != BattleState.END;
  }

  /// <summary>
  /// Shifts a grid position by up to 11 units on each axis (integer Random.Range excludes its
  /// maximum) so the ranks look uneven.
  /// </summary>
  private Vector3 RandomPos(Vector3 pos) {
    Vector3 newPos = pos;
    newPos.x += UnityEngine.Random.Range(-12, 12);
    newPos.y += UnityEngine.Random.Range(-12, 12);
    return newPos;
  }

  /// <summary>
  /// Turn loop, one pass per frame. A turn starts by computing its hit count; the player's turn
  /// waits for drum taps, or runs hits itself on auto, until the count reaches zero. The enemy's
  /// turn then runs all its hits inside DoEnemyAttack, and the next pass hands the turn back. The
  /// loop stops once either count reaches zero.
  /// </summary>
  private IEnumerator BattleUpdate() {
    while (true) {
      if (curState == BattleState.END) {
        break;
      }
      if ((curUserSoldier <= 0 || curEnemySoldier <= 0) && curState != BattleState.END) {
        // A side with no troops before any hit (an event battle against 0 enemies) still ends with
        // the result.
        if (curState == BattleState.NOT_START) {
          StartCoroutine(EndBattleAnim(curUserSoldier > 0));
        }
        curState = BattleState.END;
        break;
      }

      if (isPaused) {
        yield return null;
        continue;
      }


      // enemyAttackTimes is zero both after an enemy turn and before the first turn, so this
      // branch also opens the battle.
      if (curState == BattleState.NOT_START || (curState == BattleState.ENENY_TURN && enemyAttackTimes == 0)) {
        userAttackTimes = CalculatePlayerAttackTimes();
        curState = BattleState.PLAYER_TURN;
      }
      else if (curState == BattleState.PLAYER_TURN && userAttackTimes == 0) {
        enemyAttackTimes = CalculateEnemyAttackTimes();
        curState = BattleState.ENENY_TURN;
      }
      else if (curState == BattleState.PLAYER_TURN && userAttackTimes > 0 && isAuto == true) {
        yield return StartCoroutine(DoPlayerAttack());
      }

      if (curState == BattleState.ENENY_TURN) {
        yield return StartCoroutine(DoEnemyAttack());
      }

      yield return null;
    }
  }

  /// <summary>
  /// Applies one hit from the given side, then derives the figures, bar and labels from the new
  /// counts.
  /// </summary>
  private void UpdateSoldiers(bool userAttack) {
    if (curState == BattleState.END) {
      return;
    }

    if (userAttack) {
      long damage = CalculateDamage(curUserSoldier);
      curEnemySoldier -= damage;
    }
    else {
      long damage = CalculateDamage(curEnemySoldier);
      curUserSoldier -= damage;
    }

    if (curUserSoldier < 0) {
      curUserSoldier = 0;
    }

    if (curEnemySoldier < 0) {
      curEnemySoldier = 0;
    }

    // Figures kept are proportional to troops left, rounded up, so a side keeps a figure until its
    // count is zero. E.g. 200 enemies drawn as 50 figures with 130 left: ratio 0.65, ceil(32.5) =
    // 33, so 17 figures are destroyed from the front of the list.
    if (userAttack) {
      float ratio = (float)curEnemySoldier / (float)subAreaData.EnemyNum;
      int number = Mathf.CeilToInt(ratio * maxEnemyImg);
      if (number < 0) {
        number = 0;
      }

      while (enemySoldiers.Count > number && enemySoldiers.Count > 0) {
        NGUITools.Destroy(enemySoldiers[0]);
        enemySoldiers.RemoveAt(0);
      }
    }
    else {
      float ratio = (float)curUserSoldier / (float)userInfo.Soldiers;
      int number = Mathf.CeilToInt(ratio * maxUserImg);
      if (number < 0) {
        number = 0;
      }

      while (userSoldiers.Count > number && userSoldiers.Count > 0) {
        NGUITools.Destroy(userSoldiers[0]);
        userSoldiers.RemoveAt(0);
      }
    }

    // Bar shows the player's share of all remaining troops; it is exactly 1 only when the enemy
    // count is 0 and exactly 0 only when the player's is 0, which is how the result is chosen
    // below.
    progress.value = (float)curUserSoldier / (float)(curUserSoldier + curEnemySoldier);
    lblUserHP.text = GameUtil.FormatNumber(curUserSoldier);
    lblEnemyHP.text = GameUtil.FormatNumber(curEnemySoldier);

    shakeStatusBar();

    // Clearing isReady blocks further input while the result plays; event battles are left out of
    // the win and lose statistics.
    if (progress.value == 1.0) {
      isReady = false;
      if ((string)Navigator.GetParams("event") != "true") {
        UserPlayLogService.UpdateBattleWinTimes(1);
      }
      StartCoroutine(EndBattleAnim(true));
    }
    else if (progress.value == 0) {
      isReady = false;
      if ((string)Navigator.GetParams("event") != "true") {
        UserPlayLogService.UpdateBattleLoseTimes(1);
      }
      StartCoroutine(EndBattleAnim(false));
    }
  }

  /// <summary>
  /// Deducts the soldiers lost in this battle from the saved total; nothing is deducted while any
  /// tutorial runs.
  /// </summary>
  public void SaveUserInfo() {

    if (TutorialController.CurrentType != TutorialType.NONE) {
      return;
    }
    long deadNumber = userInfo.Soldiers - curUserSoldier;
    UserInfoService.DescreaseSoldier(deadNumber);
  }

  public long GetDeadSoldier() {
    return userInfo.Soldiers - curUserSoldier;
  }

  /// <summary>
  /// One player hit: the enemy formation is pushed back over 0.2 s while the player's lunges for
  /// ATTACK_TIME and returns, and only after that is the hit counted and applied.
  /// </summary>
  private IEnumerator DoPlayerAttack() {
    playerAttack = true;

    Vector3 newPos = new Vector3(ENEMY_ORG_POS.x - 15f, ENEMY_ORG_POS.y, 0);
    Vector3 stunPos = new Vector3(newPos.x + 40, newPos.y, 0);
    StartCoroutine(MoveAnimation(enemyRoot.gameObject, ENEMY_ORG_POS, stunPos, 0.2f));
    yield return StartCoroutine(MoveAnimation(userRoot.gameObject, USER_ORG_POS, newPos, ATTACK_TIME));

    userAttackTimes--;

    UpdateSoldiers(true);

    playerAttack = false;
  }

  /// <summary>
  /// Runs every enemy hit of the turn in sequence, holding isReady false so taps are ignored
  /// meanwhile; each hit mirrors DoPlayerAttack with the sides swapped.
  /// </summary>
  private IEnumerator DoEnemyAttack() {
    isReady = false;
    Vector3 newPos = new Vector3(USER_ORG_POS.x + 15f, USER_ORG_POS.y, 0);
    Vector3 stunPos = new Vector3(newPos.x - 40, newPos.y, 0);
    while (enemyAttackTimes > 0) {
      if (isPaused) {
        yield return null;
        continue;
      }

      // Ends the battle early if a side is already beaten or no player figures are left to show
      // hits on.
      if (curUserSoldier <= 0 || curEnemySoldier <= 0 || userSoldiers.Count == 0) {
        curState = BattleState.END;
        yield break;
      }

      StartCoroutine(MoveAnimation(userRoot.gameObject, USER_ORG_POS, stunPos, 0.2f));
      yield return StartCoroutine(MoveAnimation(enemyRoot.gameObject, ENEMY_ORG_POS, newPos, ATTACK_TIME));

      enemyAttackTimes--;
      UpdateSoldiers(false);
    }
    isReady = curUserSoldier > 0;
  }

  /// <summary>
  /// Damage is a fiftieth of the attacker's troops plus a random bonus below a sixteenth of that,
  /// at least 1. E.g. 8000 troops: base 160, variance 10, so 160-169; 1000 troops: base 20,
  /// variance 1, and any number % 1 is 0, so exactly 20; under 50 troops the minimum of 1 applies.
  /// </summary>
  private long CalculateDamage(long attackSoldier) {
    long basicDamage = attackSoldier / 50;
    long varianceRange = basicDamage / 16;
    long totalDamage = basicDamage + LongRandom(varianceRange, new System.Random());
    if (totalDamage < 1) {
      totalDamage = 1;
    }
    return totalDamage;
  }

  /// <summary>
  /// Moves a formation to newPos, spawns a hit effect on a random figure of the side being hit (the
  /// enemy during the player's turn, otherwise the player), then moves it back to orgPos; the call
  /// takes delay plus twice time.
  /// </summary>
  private IEnumerator MoveAnimation(GameObject target, Vector3 orgPos, Vector3 newPos, float time, float delay = 0) {
    yield return new WaitForSeconds(delay);

    iTween.MoveTo(target, iTween.Hash("position", newPos, "islocal", true, "time", time, "easetype", "linear"));

    yield return new WaitForSeconds(time);

    // Integer Random.Range excludes its maximum, so this is always 1.
    int fxNum = UnityEngine.Random.Range(1, 2);
    for (int i = 0; i < fxNum; i++) {
      if (curState == BattleState.PLAYER_TURN) {
        GameObject attackFX = NGUITools.AddChild(enemyRoot.gameObject, attackFXPref);
        attackFX.transform.localPosition = enemySoldiers[UnityEngine.Random.Range(0, enemySoldiers.Count)].transform.localPosition;
      }
      else {
        GameObject attackFX = NGUITools.AddChild(userRoot.gameObject, attackFXPref);
        attackFX.transform.localPosition = userSoldiers[UnityEngine.Random.Range(0, userSoldiers.Count)].transform.localPosition;
      }
    }

    iTween.MoveTo(target, iTween.Hash("position", orgPos, "islocal", true, "time", time, "easetype", "linear"));
    yield return new WaitForSeconds(time);
  }

  private IEnumerator DoIdle(GameObject target) {
    Vector3 orgPos = target.transform.localPosition;
    Vector3 newPos = new Vector3(orgPos.x, orgPos.y - IDLE_OFFSET, orgPos.z);
    yield return StartCoroutine(MoveAnimation(target, orgPos, newPos, IDLE_TIME));
  }

  private void StopIdle() {
    return;
  }

  /// <summary>
  /// A side gets the integer ratio of its troops to the other's plus two hits, at least 3. E.g.
  /// 1000 against 200 gives 5+2 = 7 hits; 100 against 400 gives 0+2 = 2, raised to 3.
  /// </summary>
  private int CalculatePlayerAttackTimes() {
    if (curEnemySoldier <= 0) {
      return 0;
    }

    int attackTimes = (int)(curUserSoldier / curEnemySoldier + 2);
    if (attackTimes < 3) {
      attackTimes = 3;
    }
    return attackTimes;
  }

  /// <summary>
  /// Mirror of CalculatePlayerAttackTimes with the sides swapped.
  /// </summary>
  private int CalculateEnemyAttackTimes() {
    if (curUserSoldier <= 0) {
      return 0;
    }

    int attackTimes = (int)(curEnemySoldier / curUserSoldier + 2);
    if (attackTimes < 3) {
      attackTimes = 3;
    }
    return attackTimes;
  }

  /// <summary>
  /// Works only outside tutorials; pausing freezes the turn loops until the dialog is answered.
  /// </summary>
  public void Retreat() {
    if (curState == BattleState.END || !isReady) {
      return;
    }

    if (TutorialController.CurrentType == TutorialType.NONE) {
      isPaused = true;
      GUIMessageDialog.Show(ConfirmReturnMypage, "退却します。\nよろしいですか？",
        GameMessageBox.MessageBoxButtons.YesNo,
        "本当にいいの・・?", NavFace.F3, -1f, true,
        NGUIText.Alignment.Center, -1);
    }
  }

  /// <summary>
  /// On Yes the battle counts as lost with the current losses and as an escape, and the speed
  /// returns to normal; isPaused stays true, so the turn loops stay frozen behind the result
  /// dialog. On No the battle resumes. Always returns true.
  /// </summary>
  public bool ConfirmReturnMypage(GameMessageBox.DialogResult res) {

    if (res == GameMessageBox.DialogResult.Yes) {
      Dictionary<string, object> data = new Dictionary<string, object>();
      data.Add("res", BattleResult.LOOSE);
      data.Add("num", GetDeadSoldier());
      UserPlayLogService.UpdateBattleEscapeTimes(1);
      Time.timeScale = DEFAULT_TIME_SCALE;
      UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, data);
    }
    else {
      isPaused = false;
      UIManager.Instance.HideDialog(DialogName.MessageBox);
    }

    return true;
  }

  /// <summary>
  /// Drum tap; ignored during a running lunge, outside the player's turn, on auto or before the
  /// armies are ready. Each accepted tap spends one of userAttackTimes.
  /// </summary>
  public void AttackButton() {
    if (playerAttack || curState != BattleState.PLAYER_TURN || isAuto || !isReady) {
      return;

    }

    if (TutorialController.CurrentType == TutorialType.SOLDIER_BATTLE) {
      TutorialController.CurrentData.MoveNext(true);
    }

    StartCoroutine(DoPlayerAttack());
    SingletonMono<AudioManager>.Instance.PlaySFX(Audio.DRUM);
  }


  /// <summary>
  /// Places each figure delta units to the side and 50-99 units lower, shows it and tweens it back
  /// to its grid position in 0.5-1 s, starting each figure a moment after the previous one.
  /// </summary>
  private IEnumerator StartBattleAnim(List<GameObject> objs, float delta) {
    foreach (GameObject obj in objs) {
      Vector3 targetPos = obj.transform.localPosition;
      Vector3 orgPos = targetPos;
      orgPos.x += delta;
      orgPos.y -= UnityEngine.Random.Range(50, 100);

      obj.transform.localPosition = orgPos;
      obj.GetComponent<UI2DSprite>().enabled = true;

      TweenPosition.Begin(obj, UnityEngine.Random.Range(0.5f, 1.0f), targetPos);
      yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.025f));
    }

    yield return null;
  }

  /// <summary>
  /// Resets the speed from auto, slides all troops off screen, right on a win and left on a loss,
  /// then opens the result dialog; a loss passes the dead-soldier count with it.
  /// </summary>
  private IEnumerator EndBattleAnim(bool win) {
    Time.timeScale = DEFAULT_TIME_SCALE;
    Vector3 targetPos = soldierRoot.transform.localPosition;
    if (win) {
      targetPos.x = 700f;
    }
    else {
      targetPos.x = -700f;
    }
    yield return new WaitForSeconds(0.25f);

    TweenPosition.Begin(soldierRoot, 1.25f, targetPos);

    yield return new WaitForSeconds(1.25f);

    if (win) {
      if ((string)Navigator.GetParams("event") == "true") {
        UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, BattleResult.WIN_EVENT);
      }
      else {
        UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, BattleResult.WIN_GOTO_BOSS);
      }
    }
    else {
      SingletonMono<AudioManager>.Instance.PlaySFX(Audio.LOSE);
      Dictionary<string, object> data = new Dictionary<string, object>();
      data.Add("res", BattleResult.LOOSE);
      data.Add("num", GetDeadSoldier());
      UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, data);
    }
  }

  /// <summary>
  /// For a positive max returns 0 to max-1: the remainder of a random 64-bit number lies between
  /// -(max-1) and max-1, and its absolute value is taken.
  /// </summary>
  long LongRandom(long max, System.Random rand) {
    if (max == 0) {
      return 0;
    }

    byte[] buf = new byte[8];
    rand.NextBytes(buf);
    long longRand = BitConverter.ToInt64(buf, 0);

    return (Math.Abs(longRand % max));
  }

  /// <summary>
  /// Small random jolt of the status bar after every hit.
  /// </summary>
  private void shakeStatusBar() {
    iTween.ShakePosition(statusBar, iTween.Hash("x", UnityEngine.Random.Range(0.007f, 0.010f), "y", UnityEngine.Random.Range(0.01f, 0.03f), "time", 0.2f));
  }
}
