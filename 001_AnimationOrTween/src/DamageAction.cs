using UnityEngine;
using System.Collections;

/// <summary>
/// Floating damage popup: a caller gets one from Create, fills its state with Setting and
/// optionally SettingElement, then calls Play, which reads those fields once and lays out every
/// label from them.
/// </summary>
public class DamageAction : CommonAction
{
    [SerializeField]
    private int damage;
    private bool isCritical;
    private bool isWeak;
    private bool isGuard;
    private bool isHeal;
    private bool isCharge;
    private bool isPlayer;
    [SerializeField]
    private UITweener endTween;
    [SerializeField]
    private GameObject _num;
    [SerializeField]
    private UILabel _textLabel;
    [SerializeField]
    private UILabel _value;
    [SerializeField]
    private UISprite _bgSprite;

    [SerializeField]
    private UILabel _num1Label;
    [SerializeField]
    private UILabel _num10Label;
    [SerializeField]
    private UILabel _num100Label;
    [SerializeField]
    private UILabel _num1000Label;
    [SerializeField]
    private UILabel _num10000Label;

    /// <summary>
    /// Selects the layout in Init: 1 shows one label per decimal digit under Num, 2 shows the whole
    /// amount in the single Value label.
    /// </summary>
    private int type = 1;
    /// <summary>
    /// Picks the bottom gradient colour for the number. Values 2 to 6 each have their own colour,
    /// and any other value, including the default 1, falls back to the grey case.
    /// </summary>
    private int element = 1;
    /// <summary>
    /// Scale targets for the Num tween, indexed by thousands of damage and read by calcScaleNum.
    /// Index 0 covers amounts up to 1000 and the last entry covers 10000 and above.
    /// </summary>
    private float[] scaleNumRates = new float[]
    {
        0.7f, 0.9f, 1.05f, 1.2f, 1.3f, 1.35f, 1.4f, 1.45f, 1.5f, 1.5f, 1.5f
    };

    /// <summary>
    /// Shared across every popup. Init multiplies (depthPri + 1) by 100 to get a depth band, so
    /// with the default 1 the background draws at 201, the digits at 202 and the caption at 207.
    /// </summary>
    public static int depthPri = 1;

    public static DamageAction Create(GameObject parent)
    {
        // Instantiates the Effect/Damage prefab under parent. The popup relies on that prefab
        // carrying this component and the Num, Text, Value and Bg children that the getters look
        // up.
        GameObject obj = GameView.CreateParts("Effect/Damage", parent);
        return obj.GetComponent<DamageAction>();
    }

    private GameObject Num
    {
        get
        {
            // Each getter prefers the serialized reference and only searches the hierarchy by
            // child name when it is unset, caching the result so later reads skip the search.
            if (_num == null)
            {
                _num = CustomGameObject.FindChild(gameObject, "Num");
            }
            return _num;
        }
    }

    private UILabel Text
    {
        get
        {
            if (_textLabel == null)
            {
                _textLabel = CustomGameObject.FindChild(gameObject, "Text").GetComponent<UILabel>();
            }
            return _textLabel;
        }
    }

    private UILabel Value
    {
        get
        {
            if (_value == null)
            {
                _value = CustomGameObject.FindComponent<UILabel>(gameObject, "Value");
            }
            return _value;
        }
    }

    private UISprite Bg
    {
        get
        {
            if (_bgSprite == null)
            {
                _bgSprite = CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>();
            }
            return _bgSprite;
        }
    }


    private UILabel Num1Label
    {
        get
        {
            if (_num1Label == null)
            {
                // Digit labels are searched under Num rather than the root, so Num must resolve
                // first.
                _num1Label = CustomGameObject.FindComponent<UILabel>(Num, "1");
            }
            return _num1Label;
        }
    }

    private UILabel Num10Label
    {
        get
        {
            if (_num10Label == null)
            {
                _num10Label = CustomGameObject.FindComponent<UILabel>(Num, "10");
            }
            return _num10Label;
        }
    }

    private UILabel Num100Label
    {
        get
        {
            if (_num100Label == null)
            {
                _num100Label = CustomGameObject.FindComponent<UILabel>(Num, "100");
            }
            return _num100Label;
        }
    }

    private UILabel Num1000Label
    {
        get
        {
            if (_num1000Label == null)
            {
                _num1000Label = CustomGameObject.FindComponent<UILabel>(Num, "1000");
            }
            return _num1000Label;
        }
    }

    private UILabel Num10000Label
    {
        get
        {
            if (_num10000Label == null)
            {
                _num10000Label = CustomGameObject.FindComponent<UILabel>(Num, "10000");
            }
            return _num10000Label;
        }
    }

    private string backSpriteName
    {
        get
        {
            // Background priority: critical beats guard, guard beats weak, weak beats heal or
            // charge, and only then does an amount below 1 count as a miss. For example, a
            // critical hit for 0 still shows the critical sprite.
            if (isCritical)
            {
                return "d_critical";
            }
            else
            {
                if (isGuard)
                {
                    return "d_tolerance";
                }
                else
                {
                    if (isWeak)
                    {
                        return "d_weak";
                    }
                    else
                    {
                        if (isHeal || isCharge)
                        {
                            return "d_recovery";
                        }
                        else if (damage < 1)
                        {
                            return "d_miss";
                        }
                    }
                }
            }
            // An empty name makes Init hide the background by zeroing its alpha.
            return string.Empty;
        }
    }

    private bool isNumScale
    {
        get
        {
            // Heals, charges and non-positive amounts keep the prefab's own Num scale target.
            if (isHeal || isCharge || damage <= 0)
            {
                return false;
            }
            return true;
        }
    }

    private float calcScaleNum
    {
        get
        {
            // Example: 25000 returns the last rate, 1.5, without indexing, so amounts past the
            // table never run off its end.
            if (damage >= 10000)
            {
                return scaleNumRates[scaleNumRates.Length - 1];
            }
            // Exactly 1000 lands here and gets 0.7, while 1999 goes through the division below and
            // gets 0.9.
            if (damage <= 1000)
            {
                return scaleNumRates[0];
            }
            // Integer division gives the thousands digit 1 to 9 for 1001 to 9999. For example,
            // 3500 / 1000 = 3 selects 1.2.
            int num = damage / 1000;
            float result = scaleNumRates[num];
            return result;
        }
    }

    public void Play()
    {
        // Play only runs Init, so Setting and SettingElement must be called before it to have any
        // effect.
        Init();
    }

    public void Setting(int damage, bool isCritical, bool isWeak, bool isGuard, bool isHeal, bool isCharge, bool isPlayer)
    {
        this.damage = damage;
        this.isCritical = isCritical;
        this.isWeak = isWeak;
        this.isGuard = isGuard;
        this.isHeal = isHeal;
        this.isCharge = isCharge;
        this.isPlayer = isPlayer;
    }

    public void SettingElement(int element)
    {
        this.element = element;
    }

    private void Init()
    {
        if (endTween != null)
        {
            // With an end tween, the popup is destroyed when that tween finishes; otherwise a
            // timed coroutine destroys it.
            endTween.AddOnFinished(TweenEnd);
        }
        else
        {
            // The coroutine is started on GameCore.instance rather than on this component, so it
            // runs on that object's behaviour until it destroys this popup.
            GameCore.instance.StartCoroutine(End());
        }

        // Y is set to 75 first so the random jitter below always starts from the same height.
        CustomGameObject.SetPositionY(gameObject, 75f);
        // Heal, charge and guard popups stay at the fixed spot. Other hits are moved by up to 50
        // either way on x, and between 10 down and 50 up on y.
        if (!isHeal && !isCharge && !isGuard)
        {
            Vector3 pos = CustomGameObject.LocalPosition(gameObject);
            pos.x = pos.x + Random.Range(-50f, 50f);
            pos.y = pos.y + Random.Range(-10f, 50f);
            CustomGameObject.SetPosition(gameObject, ref pos);
        }

        // Reading the name back decides visibility: an empty name hides the background, otherwise
        // MakePixelPerfect sizes it to its sprite.
        Bg.spriteName = backSpriteName;
        if (Bg.spriteName == string.Empty)
        {
            Bg.alpha = 0f;
        }
        else
        {
            Bg.MakePixelPerfect();
        }
        if (isNumScale)
        {
            TweenScale ts = CustomGameObject.FindComponent<TweenScale>(gameObject, "Num");
            if (ts != null)
            {
                float calcNum = calcScaleNum;
                // The tween's end scale grows with the amount through calcScaleNum, and z stays 1.
                ts.to.Set(calcNum, calcNum, 1f);
            }
        }

        // These offsets keep the background under the digits and the caption on top within this
        // popup's depth band.
        Bg.depth = (depthPri+1) * 100 + 1;
        Text.depth = (depthPri+1) * 100 + 7;

        Num10000Label.depth = (depthPri + 1) * 100 + 2;
        Num1000Label.depth = (depthPri + 1) * 100 + 2;
        Num100Label.depth = (depthPri + 1) * 100 + 2;
        Num10Label.depth = (depthPri + 1) * 100 + 2;
        Num1Label.depth = (depthPri + 1) * 100 + 2;

        // Type 1 layout: Value is hidden, then digit labels are shown only for the positions the
        // amount reaches. For example, 1234 shows the 1000, 100, 10 and 1 labels with 1, 2, 3 and
        // 4 and hides the 10000 label, while 0 or any negative amount hides them all.
        if (type == 1)
        {
            Value.gameObject.SetActive(false);
            Num10000Label.gameObject.SetActive(damage > 9999);
            Num1000Label.gameObject.SetActive(damage > 999);
            Num100Label.gameObject.SetActive(damage > 99);
            Num10Label.gameObject.SetActive(damage > 9);
            Num1Label.gameObject.SetActive(damage > 0);
            // Each label gets its digit by division and modulo 10, so amounts of 100000 or more
            // show only their lowest five digits.
            Num10000Label.text = string.Empty +  ((damage / 10000) % 10);
            Num1000Label.text = string.Empty + ((damage / 1000) % 10);
            Num100Label.text = string.Empty + ((damage / 100) % 10);
            Num10Label.text = string.Empty + ((damage / 10) % 10);
            Num1Label.text = string.Empty + ((damage / 1) % 10);
            // UpdateValue runs after the SetActive calls above so that, for a charge, its hiding
            // of each digit label overrides the visibility just set.
            UpdateValue(Num10000Label);
            UpdateValue(Num1000Label);
            UpdateValue(Num100Label);
            UpdateValue(Num10Label);
            UpdateValue(Num1Label);
            // UpdateText comes after the digits because, for a charge, it reactivates Value, which
            // was hidden at the start of this branch, to carry the caption.
            UpdateText();

            // These checks run in sequence and later ones overwrite earlier ones. The final x
            // offset of Num is 18 for 10000 and up, -18 for 100 to 999, -36 for 10 to 99, and -54
            // below 10; amounts from 1000 to 9999 keep the prefab's own position.
            if (damage >= 10000)
            {
                CustomGameObject.SetPosition(Num, 18f, 0f, 0f);
            }
            if (damage < 1000)
            {
                CustomGameObject.SetPosition(Num, -18f, 0f, 0f);
            }
            if (damage < 100)
            {
                CustomGameObject.SetPosition(Num, -36f, 0f, 0f);
            }
            if (damage < 10)
            {
                CustomGameObject.SetPosition(Num, -54f, 0f, 0f);
            }
        }
        else
        {
            if (type == 2)
            {
                // Type 2 hides the digit group and writes the whole amount into Value, in bold
                // through the label's markup; only positive amounts show it.
                Num.SetActive(false);
                Value.gameObject.SetActive(damage > 0);
                Value.text = string.Format("[b]{0}[/b]", damage);
                // Same colour choice as UpdateValue, except that element 4 uses pure green here
                // instead of the darker green there.
                if (isHeal)
                {
                    Color topColor = Color.white;
                    Color bottomColor = new Color(0.2509804f, 1f, 0.2509804f, 1f);
                    Value.gradientTop = topColor;
                    Value.gradientBottom = bottomColor;
                }
                else if (isCharge)
                {
                    Value.gameObject.SetActive(false);
                }
                else
                {
                    if (element == 2)
                    {
                        Color topColor = Color.white;
                        Color bottomColor = Color.red;
                        Value.gradientTop = topColor;
                        Value.gradientBottom = bottomColor;
                    }
                    else if (element == 3)
                    {
                        Color topColor = Color.white;
                        Color bottomColor = Color.blue;
                        Value.gradientTop = topColor;
                        Value.gradientBottom = bottomColor;
                    }
                    else if (element == 4)
                    {
                        Color topColor = Color.white;
                        Color bottomColor = Color.green;
                        Value.gradientTop = topColor;
                        Value.gradientBottom = bottomColor;
                    }
                    else if (element == 5)
                    {
                        Color topColor = Color.white;
                        Color bottomColor = Color.yellow;
                        Value.gradientTop = topColor;
                        Value.gradientBottom = bottomColor;
                    }
                    else if (element == 6)
                    {
                        Color topColor = Color.white;
                        Color bottomColor = new Color(1f, 0f, 1f, 1f);
                        Value.gradientTop = topColor;
                        Value.gradientBottom = bottomColor;
                    }
                    else
                    {
                        Color topColor = Color.white;
                        Color bottomColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
                        Value.gradientTop = topColor;
                        Value.gradientBottom = bottomColor;
                    }
                }
            }
        }
    }

    public void UpdateText()
    {
        // Caption rules: heal and charge return early; otherwise critical, guard and weak are
        // tried in that order, and a plain hit leaves Text as the prefab set it.
        if (isHeal)
        {
            Color topColor = Color.white;
            Color bottomColor = Color.green;
            Color effectcolor = new Color(0f, 0.28627452f, 0f, 1f);
            Text.gradientTop = topColor;
            Text.gradientBottom = bottomColor;
            Text.effectColor = effectcolor;
            Text.text = "RECOVER";
            return;
        }
        if (isCharge)
        {
            // A charge swaps roles: the caption is hidden and Value carries a fixed label with a
            // green gradient instead of a number.
            Value.gameObject.SetActive(true);
            Text.gameObject.SetActive(false);
            Color topColor = Color.white;
            Color bottomColor = Color.green;
            Color effectcolor = new Color(0f, 0.28627452f, 0f, 1f);
            Value.gradientTop = topColor;
            Value.gradientBottom = bottomColor;
            Value.effectColor = effectcolor;
            Value.text = "チャージ";
            return;
        }
        else if (isCritical)
        {
            Color topColor = Color.white;
            Color bottomColor = Color.yellow;
            Color effectcolor = new Color(0.28627452f, 0.28627452f, 0f, 1f);
            Text.gradientTop = topColor;
            Text.gradientBottom = bottomColor;
            Text.effectColor = effectcolor;
            Text.text = "CRITICAL!";
        }
        else if (isGuard)
        {
            Color topColor = Color.white;
            Color bottomColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
            Color effectcolor = new Color(0.28627452f, 0.28627452f, 0.28627452f, 1f);
            Text.gradientTop = topColor;
            Text.gradientBottom = bottomColor;
            Text.effectColor = effectcolor;
            Text.text = "DEFENCE!";
        }
        else if (isWeak)
        {
            Color topColor = Color.white;
            Color bottomColor = Color.red;
            Color effectcolor = new Color(0.28627452f, 0f, 0f, 1f);
            Text.gradientTop = topColor;
            Text.gradientBottom = bottomColor;
            Text.effectColor = effectcolor;
            Text.text = "WEAK!";
        }
    }

    /// <summary>
    /// Colours one digit label. The parameter shadows the Value property, so every write here goes
    /// to the passed label, not to the Value child.
    /// </summary>
    public void UpdateValue(UILabel Value)
    {
        if (isHeal)
        {
            Color topColor = Color.white;
            Color bottomColor = new Color(0.2509804f, 1f, 0.2509804f, 1f);
            Value.gradientTop = topColor;
            Value.gradientBottom = bottomColor;
        }
        else if (isCharge)
        {
            // Charges hide every digit, which leaves the Value label set by UpdateText as the only
            // visible text.
            Value.gameObject.SetActive(false);
        }
        else
        {
            // Each element value gets a white-to-colour gradient, and anything outside 2 to 6
            // falls to the grey else branch.
            if (element == 2)
            {
                Color topColor = Color.white;
                Color bottomColor = Color.red;
                Value.gradientTop = topColor;
                Value.gradientBottom = bottomColor;
            }
            else if (element == 3)
            {
                Color topColor = Color.white;
                Color bottomColor = Color.blue;
                Value.gradientTop = topColor;
                Value.gradientBottom = bottomColor;
            }
            else if (element == 4)
            {
                Color topColor = Color.white;
                Color bottomColor = new Color(0f, 0.4f, 0f, 1f);
                Value.gradientTop = topColor;
                Value.gradientBottom = bottomColor;
            }
            else if (element == 5)
            {
                Color topColor = Color.white;
                Color bottomColor = Color.yellow;
                Value.gradientTop = topColor;
                Value.gradientBottom = bottomColor;
            }
            else if (element == 6)
            {
                Color topColor = Color.white;
                Color bottomColor = new Color(1f, 0f, 1f, 1f);
                Value.gradientTop = topColor;
                Value.gradientBottom = bottomColor;
            }
            else
            {
                Color topColor = Color.white;
                Color bottomColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
                Value.gradientTop = topColor;
                Value.gradientBottom = bottomColor;
            }
        }
    }

    public IEnumerator End()
    {
        // Used when there is no end tween: waits one frame, then 0.8 seconds, before destroying
        // the popup.
        yield return null;
        yield return new WaitForSeconds(0.8f);

        Destroy(gameObject);
        yield break;
    }

    public void TweenEnd()
    {
        // The Unity null check skips an object that was already destroyed when the tween callback
        // fires. Deactivating first hides it at once, because Destroy only completes later in the
        // frame.
        if (gameObject != null)
        {
            gameObject.SetActive(false);
            Object.Destroy(gameObject);
        }
    }
}
