using UnityEngine;

/// <summary>
/// バトル演出処理リストInfo
/// </summary>
public static class BattleEventProcessType
{
    /// <summary>
    /// Plain int constants rather than an enum, so any int passes; None (-1) marks no step and
    /// every other value must stay unique.
    /// </summary>
    public const int None					= -1;
    public const int DisplayText			= 0;	//テキスト表示
    public const int WaitForClick			= 1;	//クリック待ち
    public const int WaitSecond				= 2;	//秒数待ち
    public const int PlayEffect				= 3;	//エフェクト再生
    public const int UpdateRightNowUnit		= 4;	//演者更新
    public const int PlaySE					= 5;	//SEの再生
    public const int UpdateRightNowUnitDead	= 6;	//演者を死亡を演出
    public const int UpdateUnitDamageBlink	= 7;	//ダメージ反映（点滅するのみ）
    public const int UpdateUnitDamageShake	= 8;	//ダメージ反映（揺れ）
    public const int UpdateUnitAction		= 9;	//演者の行動画面の演出
    public const int UpdateUnitAttack		= 10;	//演者の攻撃時の演出
    public const int PlayDamageEffect		= 11;	//ダメージエフェクト再生
    public const int RemoveUnitStEffect		= 12;	//ユニットのSt効果を消す
    public const int PlayUnitStEffect		= 13;	//ユニットのSt効果を再生
    /// <summary>
    /// Separate step from PlayUnitStEffect (13) despite the same description.
    /// </summary>
    public const int PlayStEffect			= 14;	//ユニットのSt効果を再生
    public const int ResetDamageEffect		= 15;	//ダメージ効果が消える待ち

    /// <summary>
    /// Steps run without gaps from 0 to 32, so a new step takes 33.
    /// </summary>
    public const int UpdateAsyncMp			= 16;	//MP同期
    public const int PlayUpdateScore		= 17;	//スコア更新

    public const int PositionUp				= 18;	//序列Up
    public const int PositionDown			= 19;	//序列Down

    public const int AllShakeEffect			= 20;		//画面揺れ
    public const int CutinEffect			= 21;		//カットイン再生

    public const int SkillBalloon			= 22;		//スキル発動バルーン

    public const int UnitActionEnd			= 23;		//演者の行動終了
    public const int TurnEnd				= 24;		//ターン終了
    public const int PlayActionForDamage	= 25;		//ダメージスキル演出
    public const int PlayActionForHeal		= 26;		//回復スキル演出
    public const int PlayActionForHealMp	= 27;		//MP回復スキル演出
    public const int PlayActionForRevive	= 28;		//蘇生スキル演出
    public const int PlayActionForDead		= 29;		//即死スキル演出
    public const int PlayActionForExcuteEffect= 30;		//効果適用演出
    public const int PlayEventEnd			= 31;		//バトルイベント終了

    /// <summary>
    /// Numbered after PlayEventEnd (31) although it is a per-turn unit update.
    /// </summary>
    public const int UpdateRightNowUnitMp	= 32;		//毎ターン行動でMP減少
}
