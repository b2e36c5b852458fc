/*
 * Describes items and units that can be bought with arena medals, each with a price, a purchase
 * limit per period and an open window. Each entry joins to the item or unit master through good_id
 * and to the user's purchase record in UserArenaTradeMedalModel through its own id. From that
 * record it derives whether another purchase is allowed, how many remain and the label showing
 * usage against the limit. Open returns entries whose window XDate reports as open at call time.
 */
using System;
using System.Collections.Generic;

public class MasterArenaTradeMedalModel : CommonModel
{
    private static List<MasterArenaTradeMedalModel> list = new List<MasterArenaTradeMedalModel> ();
    public static MasterArenaTradeMedalModel Find(Predicate<MasterArenaTradeMedalModel> match)
    {
        return list.Find(match);
    }
    public static List<MasterArenaTradeMedalModel> FindAll(Predicate<MasterArenaTradeMedalModel> match)
    {
        return list.FindAll(match);
    }
    public static List<MasterArenaTradeMedalModel> Open()
    {
        return FindAll(x => x.isOpen);
    }

    /**
     * Set
     */
    public static void Set(object jsonString)
    {
        list = new List<MasterArenaTradeMedalModel>();

        JsonObject j = new JsonObject(jsonString);
        if (j == null) return;

        List<object> js = j.GetList();

        for (int i = 0; i < js.Count; i++)
        {
            list.Add(new MasterArenaTradeMedalModel(js[i]));
        }
    }


    public MasterArenaTradeMedalModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }



    // アイテム/ユニットタイプのID
    private int goodType
    {
        get
        {
            return jsonObject.GetInt ("good_type");
        }
    }

    // アイテム/ユニットのID
    private int goodId
    {
        get
        {
            return jsonObject.GetInt ("good_id");
        }
    }

    // 販売価格
    public int sellValue
    {
        get
        {
            return jsonObject.GetInt("sell_value");
        }
    }

    // 購入期間タイプ
    public int sellType
    {
        get
        {
            return jsonObject.GetInt("sell_type");
        }
    }

    // 購入制限数
    public int sellCount
    {
        get
        {
            return jsonObject.GetInt("sell_count");
        }
    }

    // OPEN日
    public string startDate
    {
        get
        {
            return jsonObject.GetString("start_date");
        }
    }

    // CLOSE日
    public string endDate
    {
        get
        {
            return jsonObject.GetString("end_date");
        }
    }

    // アイテムマスタ取得
    public MasterItemModel masterItem
    {
        get
        {
            if (_masterItem == null)
            {
                // Looked up by good_id without checking goodType, so callers should use isItem or
                // isUnit first; a miss stays null and is retried on the next access.
                _masterItem = MasterItemModel.Find(x=>x.id == goodId);
            }

            return _masterItem;
        }
    }
    MasterItemModel _masterItem;

    // ユニットマスタ取得
    public MasterUnitModel masterUnit
    {
        get
        {
            if (_masterUnit == null)
            {
                // Same lookup against the unit master; both properties can return a row for the
                // same id.
                _masterUnit = MasterUnitModel.Find(x=>x.id == goodId);
            }

            return _masterUnit;
        }
    }
    MasterUnitModel _masterUnit;

    // OPEN状態かどうか
    public bool isOpen
    {
        get
        {
            return XDate.IsOpen(startDate, endDate);
        }
    }

    // アイテムかどうか
    public bool isItem
    {
        get
        {
            // good_type 1 marks an item and 5 a unit; other values make both false.
            return goodType == 1;
        }
    }

    // ユニットかどうか
    public bool isUnit
    {
        get
        {
            return goodType == 5;
        }
    }

    // Close状態
    public bool isCheckSellCount()
    {
        return sellCount > 0;
    }
    public bool isInfinite
    {
        get
        {
            // A sell_count of zero or less means no purchase limit.
            return sellCount <= 0;
        }
    }

    // 期間タイプの名前
    private string sellTypeName
    {
        get
        {
            // Codes 1 to 3 are day, month and year periods and 0 the whole period; unknown codes
            // give an empty name.
            switch (sellType)
            {
                case 1:
                    return "1日";
                case 2:
                    return "1月";
                case 3:
                    return "1年";
                case 0:
                    return "全期間";
                default:
                    return string.Empty;
            }
        }
    }

    // 日単位
    public bool isSellTypeDaily { get { return sellType == 1; } }

    // 月単位
    public bool isSellTypeMonthly { get { return sellType == 2; } }

    // 年単位
    public bool isSellTypeYear { get { return sellType == 3; } }

    // アリーナ交換メダル購入リミット詳細
    // 有限で且つ１度も交換したことの無い場合は表示しない -> ""に起きかえ表示しない
    public string sellDetailLabel
    {
        get
        {
            if (this.isInfinite)
            {
                return string.Empty;
            }
            else
            {
                UserArenaTradeMedalModel userArenaTradeMedal = this.userArenaTradeMedal;

                if (userArenaTradeMedal == null)
                {
                    return "購入制限(" + this.sellTypeName + ")　0/" + this.sellCount + string.Empty;
                }
                else
                {
                    return "購入制限(" + this.sellTypeName + ")　" + userArenaTradeMedal.Count + "/" + this.sellCount + string.Empty;
                }
            }
        }
    }

    // アリーナ交換メダルが購入可能かどうかを返す
    public bool checkEnableSell
    {
        get
        {
            // 回数上限無し
            if (this.isInfinite)
            {
                return true;
            }
            // 回数制限あり
            UserArenaTradeMedalModel userArenaTradeMedal = this.userArenaTradeMedal;
            // ゲーム回数が0
            if(userArenaTradeMedal == null || userArenaTradeMedal.Count < this.sellCount)
            {
                return true;
            }
            return false;
        }
    }

    // アリーナ交換メダルモデル
    private UserArenaTradeMedalModel userArenaTradeMedal
    {
        get
        {
            // Searched on each access by this row's inherited id, so callers reading it more than
            // once repeat the search.
            return UserArenaTradeMedalModel.Find(x=>x.masterArenaTradeMedalId == id);
        }
    }

    // 購入可能な上限個数を返す
    public int maxSellCount
    {
        get
        {
            // Unlimited entries report 999999999 as the cap.
            int num = 999999999;
            if (!this.isInfinite)
            {
                // 購入履歴がある際は残回数分を計算して返す
                if (this.userArenaTradeMedal != null)
                {
                    // Remaining purchases, e.g. sell_count 5 with 2 recorded gives 3.
                    num = this.sellCount - this.userArenaTradeMedal.Count;
                }
                else
                {
                    num = this.sellCount;
                }
            }
            return num;
        }
    }

}
