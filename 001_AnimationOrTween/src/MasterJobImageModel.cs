/// <summary>
/// Holds the image rows of jobs, loaded from JSON into one static list and searched with
/// predicates. Set rebuilds the list, and each element of the parsed JSON array becomes one model.
/// Each model reads its fields from its own JsonObject on every access, so nothing is cached per
/// row. GetImageId picks one of six element-specific image ids or the default id, and
/// MasterJobModel turns that id into atlas keys. The remaining fields give size, position, frame
/// offset and frame scale as stored in the row.
/// </summary>
public class MasterJobImageModel : CommonModel
{
    public MasterJobImageModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /// <summary>
    /// Shared by all instances and replaced, not cleared, by Set. Find and FindAll search it in
    /// load order, so Find returns the first match.
    /// </summary>
    static System.Collections.Generic.List<MasterJobImageModel> list = new System.Collections.Generic.List<MasterJobImageModel>();

    //Find
    public static MasterJobImageModel Find(System.Predicate<MasterJobImageModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static System.Collections.Generic.List<MasterJobImageModel> FindAll(System.Predicate<MasterJobImageModel> match)
    {
        return list.FindAll(match);
    }

    //Set
    public static void Set(object jsonString)
    {
        // The new list is assigned before parsing, so rows from an earlier load are dropped even
        // when the new data holds none.
        list = new System.Collections.Generic.List<MasterJobImageModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        System.Collections.Generic.List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterJobImageModel(tmpList[i]));
        }
    }

    /// <summary>
    /// Elements 1 to 6 pick the columns i_1 to i_6. Any other value, including the default -1 or 0,
    /// falls back to i_d. For example, GetImageId(3) returns i_3 and GetImageId(7) returns i_d.
    /// </summary>
    public int GetImageId(int element = -1)
    {
        if (element == 1)
        {
            return i_1;
        }
        if (element == 2)
        {
            return i_2;
        }
        if (element == 3)
        {
            return i_3;
        }
        if (element == 4)
        {
            return i_4;
        }
        if (element == 5)
        {
            return i_5;
        }
        if (element == 6)
        {
            return i_6;
        }
        return i_d;
    }

    /// <summary>
    /// The image type; MasterJobModel compares it with Unit.BOSS_TYPE to pick the boss atlases.
    /// </summary>
    public int type
    {
        get
        {
            return jsonObject.GetInt("type");
        }
    }
    int i_d
    {
        get
        {
            return jsonObject.GetInt("i_d");
        }
    }
    int i_1
    {
        get
        {
            return jsonObject.GetInt("i_1");
        }
    }
    int i_2
    {
        get
        {
            return jsonObject.GetInt("i_2");
        }
    }
    int i_3
    {
        get
        {
            return jsonObject.GetInt("i_3");
        }
    }
    int i_4
    {
        get
        {
            return jsonObject.GetInt("i_4");
        }
    }
    int i_5
    {
        get
        {
            return jsonObject.GetInt("i_5");
        }
    }
    int i_6
    {
        get
        {
            return jsonObject.GetInt("i_6");
        }
    }
    public int width
    {
        get
        {
            return jsonObject.GetInt("width");
        }
    }
    public int height
    {
        get
        {
            return jsonObject.GetInt("height");
        }
    }
    public int x
    {
        get
        {
            return jsonObject.GetInt("x");
        }
    }
    public int y
    {
        get
        {
            return jsonObject.GetInt("y");
        }
    }
    public bool show
    {
        get
        {
            // True only when the stored value is above 0.
            return jsonObject.GetInt("show") > 0;
        }
    }
    public int frameX
    {
        get
        {
            return jsonObject.GetInt("frame_x");
        }
    }
    public int frameY
    {
        get
        {
            return jsonObject.GetInt("frame_y");
        }
    }
    public int frameScale
    {
        get
        {
            // Read from the frame_scale_rate column as a whole number; no scaling is applied here.
            return jsonObject.GetInt("frame_scale_rate");
        }
    }
}
