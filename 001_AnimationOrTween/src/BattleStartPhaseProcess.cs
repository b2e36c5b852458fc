/*
 * Runs the start-of-phase presentation and reports completion through IsEnd. Execute starts two
 * coroutines on GameCore: Warning for a boss phase or Normal otherwise, plus EnemyFade. The intro
 * coroutine sets isFirstEnd when done, and EnemyFade polls that flag before refreshing challenge
 * scores and fading in the enemy panel, then sets isEnd. Both intros raise Time.timeScale for the
 * sequence and restore the default game speed at their end.
 */
using System.Collections;
using UnityEngine;

public class BattleStartPhaseProcess
{
    protected BattleAction battleAction;
    /// <summary>
    /// Set by EnemyFade, or by Execute when it is called after finishing or with a null action;
    /// callers poll IsEnd.
    /// </summary>
    protected bool isEnd = false;
    /// <summary>
    /// Hand-off signal from the intro coroutine to EnemyFade.
    /// </summary>
    protected bool isFirstEnd = false;

    public bool IsEnd { get { return this.isEnd; } }

    public BattleStartPhaseProcess()
    {
 
    }


    public void Execute(ref BattleAction act)
    {
        // A repeat call after completion, or a null action, only marks the process ended and
        // replays nothing.
        if (!this.isEnd && (act != null))
        {
            this.battleAction = act;
            if (BaseGameBattle.isBossPhase)
            {
                GameCore.instance.StartCoroutine(this.Warning());
            }
            else
            {
                GameCore.instance.StartCoroutine(this.Normal());
            }
            GameCore.instance.StartCoroutine(this.EnemyFade());
        }
        else
        {
            this.isEnd = true;
        }
    }

    IEnumerator Warning()
    {
        // The warning speed is used only when phase speed-up is allowed, auto mode is on and the
        // battle speed is at least that value; battle speed 3 with warning speed 2 gives timeScale
        // 2, while battle speed 1 gives the default battle speed.
        if(SingletonMonoBehaviour<GameManager>.Instance.isPhaseEnableSpeed)
        {
            if (BattleAction.Instance.AutoMode && GameCore.instance.GetBattleSpeed() >= GameCore.instance.GetBattleWarningSpeed())
            {
                Time.timeScale = GameCore.instance.GetBattleWarningSpeed();
            }
            else
            {
                Time.timeScale = GameCore.instance.GetDefaultBattleSpeed();
            }
        }
        else
        {
            Time.timeScale = GameCore.instance.GetDefaultBattleSpeed();
        }

        GameCore.instance.StartCoroutine(this.BgMove());

        // This wait is scaled by timeScale, so a raised speed shortens it.
        yield return new WaitForSeconds(SingletonMonoBehaviour<GameManager>.Instance.battleStartPhasePrevWait);
        SoundManager.Instance.StopBGM();

        BattleWarningAction act = BattleWarningAction.CreateAndPlay(BattleAction.Instance.gameObject);
        // Polls the warning animation until it reports its end, then resumes the BGM stopped
        // above.
        while (!act.isAnimEnd)
        {
            yield return null;
        }

        BaseGameBattle.PlayBgm();

        Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
        this.isFirstEnd = true;
    }

    IEnumerator Normal()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isPhaseEnableSpeed)
        {
            if (BattleAction.Instance.AutoMode && GameCore.instance.GetBattleSpeed() >= GameCore.instance.GetBattleWarningSpeed())
            {
                Time.timeScale = GameCore.instance.GetBattleWarningSpeed();
            }
            else
            {
                Time.timeScale = GameCore.instance.GetDefaultBattleSpeed();
            }
        }
        else
        {
            Time.timeScale = GameCore.instance.GetDefaultBattleSpeed();
        }

        BaseGameBattle.PlayBgm();
        GameCore.instance.StartCoroutine(this.BgMove());

        yield return new WaitForSeconds(SingletonMonoBehaviour<GameManager>.Instance.battleStartPhasePrevWait);

        // The label is written while the panel is still hidden and transparent, so its first
        // visible frame already shows the new phase.
        this.UpdatePhase();
        this.ActivePhase(true);
        this.UpdateAlphaByPhasePanel(0f);

        // Warningじゃないときは普通にフェードインさせる。
        float du = SingletonMonoBehaviour<GameManager>.Instance.battleStartPhaseStartFadeTime;
        TweenAlpha twAplah = TweenAlpha.Begin(this.battleAction.PhasePanel, du, 1f);
        twAplah.PlayForward();
        // With ignoreTimeScale false the fade follows the raised timeScale.
        twAplah.ignoreTimeScale = false;

        // NGUI tweens disable themselves on finishing, so this loop waits for the fade to
        // complete.
        while (twAplah.isActiveAndEnabled)
        {
            yield return null;
        }

        yield return new WaitForSeconds(SingletonMonoBehaviour<GameManager>.Instance.battleStartPhaseFadeWait);

        du = SingletonMonoBehaviour<GameManager>.Instance.battleStartPhaseEndFadeTime;
        twAplah = TweenAlpha.Begin(this.battleAction.PhasePanel, du, 0f);
        twAplah.PlayForward();
        twAplah.ignoreTimeScale = false;


        while (twAplah.isActiveAndEnabled)
        {
            yield return null;
        }

        this.ActivePhase(false);

        // Normal speed returns only after the panel has faded out and been hidden.
        Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
        this.isFirstEnd = true;
    }

    protected IEnumerator EnemyFade()
    {
        while (this.isFirstEnd == false)
        {
            yield return null;
        }

        // スキル円盤などの画像を合成してからスコアを表示するようにしたので
        // フレーム数が足りない。強制ガーベージコレクション
        System.GC.Collect();

        // スコア等更新される。
        if (BaseGameBattle.isChallengeBattle)
        {
            // The score is updated before the temporary win and multi-kill bonuses are zeroed; in
            // the Normal path UpdatePhase has already shown them on the phase panel.
            this.battleAction.UpdateScore();
            GameChallenge.tempBattleWinBonus = 0;
            GameChallenge.tempMultiKillBonus = 0;
        }

        GameObject enemyPanel = this.battleAction.EnemyPanel;
        TweenAlpha twAlpha = null;
        if (enemyPanel != null)
        {
            // Fades the enemy panel from 0 to 1 over 0.16 seconds; with no panel the coroutine
            // ends after one frame.
            twAlpha = TweenAlpha.Begin(enemyPanel, 0.16f, 1f);
            twAlpha.from = 0f;
        }

        yield return null;
        while (twAlpha != null && twAlpha.isActiveAndEnabled) { yield return null; }
        this.isEnd = true;
    }

    private IEnumerator BgMove()
    {
        GameObject obj = this.battleAction.gameObject;
        // Scale, colour and position are reset to the tweens' start values before replaying, so
        // every phase starts from the same pose.
        GameObject bgAnim = CustomGameObject.FindChild(obj, "BgAnim");
        CustomGameObject.SetScale(bgAnim, 1.0f);
        bgAnim.GetComponent<UISprite>().color = Color.white;
        bgAnim.SetActive(true);

        TweenPosition twPos = bgAnim.GetComponent<TweenPosition>();
        // Moves the sprite to the tween's start point and resets the tween before playing, the
        // same way scale and alpha are reset.
        CustomGameObject.SetPosition(bgAnim, ref twPos.from);
        twPos.ResetToBeginning();
        twPos.PlayForward();
        TweenScale twScale = bgAnim.GetComponent<TweenScale>();
        twScale.ResetToBeginning();
        twScale.PlayForward();
        TweenAlpha twAlpha = bgAnim.GetComponent<TweenAlpha>();
        twAlpha.ResetToBeginning();
        twAlpha.PlayForward();
        yield return null;

        // BGMが止まった瞬間に鳴る肉声SEを誤魔化すために少しタイミングをずらす。
        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.PlaySE(SEType.TRANSITION);
        // Only the alpha tween decides when the background is hidden; the position and scale
        // tweens are not awaited.
        while (twAlpha.isActiveAndEnabled)
        {
            yield return null;
        }
        bgAnim.SetActive(false);
        yield return null;
    }

    private void UpdatePhase()
    {

        // Clamps the shown phase into 1..phaseMax; with phaseMax 3, phase 0 shows "1 / 3" and
        // phase 5 shows "3 / 3".
        if (BaseGameBattle.phase < 1)
        {
            CustomGameObject.FindChild(this.battleAction.gameObject, "PhasePanel/MainPanel/PhaseValue").GetComponent<UILabel>().text = string.Format("{0} / {1}", 1, BaseGameBattle.phaseMax);
        }
        else if (BaseGameBattle.phase > BaseGameBattle.phaseMax)
        {
            CustomGameObject.FindChild(this.battleAction.gameObject, "PhasePanel/MainPanel/PhaseValue").GetComponent<UILabel>().text = string.Format("{0} / {1}", BaseGameBattle.phaseMax, BaseGameBattle.phaseMax);
        }
        else
        {
            CustomGameObject.FindChild(this.battleAction.gameObject, "PhasePanel/MainPanel/PhaseValue").GetComponent<UILabel>().text = string.Format("{0} / {1}", BaseGameBattle.phase, BaseGameBattle.phaseMax);
        }


        if (BaseGameBattle.isChallengeBattle)
        {
            // Challenge battles list the pending win and multi-kill bonuses; other battles clear
            // the label.
            string tBonusText = string.Empty;
            tBonusText += "勝利ボーナス+" + GameChallenge.tempBattleWinBonus + "\n";
            tBonusText += "マルチキル+" + GameChallenge.tempMultiKillBonus + "\n";

            CustomGameObject.FindChild(this.battleAction.gameObject, "PhasePanel/MainPanel/ScoreLabel").GetComponent<UILabel>().text = tBonusText;
        }else
        {
            CustomGameObject.FindChild(this.battleAction.gameObject, "PhasePanel/MainPanel/ScoreLabel").GetComponent<UILabel>().text = string.Empty;
        }
    }

    private void UpdateAlphaByPhasePanel(float alpha)
    {
        this.battleAction.PhasePanel.GetComponent<UIPanel>().alpha = alpha;
    }

    private void ActivePhase(bool active)
    {
        this.battleAction.PhasePanel.SetActive(active);
    }
}
