/*
 * Holds animation master rows, each carrying a mode and a JSON string that is parsed lazily into
 * actionObject on first use. That parsed object is read three ways, each cached after the first
 * build: as an "actions" list of AnimEvent, as a "references" map of named AnimEvent, and as a
 * top-level list of MasterAnimationEventModel. AnimEvent wraps one action entry; its start time
 * adds the start time of an optional reference event and a per-object delay, and it offers
 * ready-made waits for coroutines. As in the other master models, Set replaces the static table
 * that Find and FindAll search.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterAnimationModel : CommonModel
{
    private static List<MasterAnimationModel> list = new List<MasterAnimationModel> ();
    public static MasterAnimationModel Find(Predicate<MasterAnimationModel> match)
    {
        return list.Find(match);
    }

    public static List<MasterAnimationModel> FindAll(Predicate<MasterAnimationModel> match)
    {
        return list.FindAll(match);
    }

    public static void Set(object jsonString)
    {
        list = new List<MasterAnimationModel> ();
        JsonObject j = new JsonObject (jsonString);
        if (j == null) return;

        List<object> js = j.GetList ();
        for (int i = 0; i < js.Count; i++) list.Add (new MasterAnimationModel (js [i]));
    }

    public MasterAnimationModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }

    public int mode { get { return jsonObject.GetInt("mode"); }}
    public string json { get { return jsonObject.GetString("json"); }}

    // mode 1 は animActions で再生する旧形式 (EffectAction.Execute)
    public static class AnimType
    {
        public const int OLD = 1;
    }

    /// <summary>
    /// One timed action from the animation JSON. objectIndex defaults to -1, meaning no per-object
    /// staggering; setting it to 0 or more spreads delay_time across objects.
    /// </summary>
    public class AnimEvent
    {
        private JsonObject json;
        /// <summary>
        /// Optional event whose startTime is added to this one's; since that startTime includes its
        /// own reference, offsets chain through every linked event.
        /// </summary>
        private AnimEvent reference;
		private bool flgColor;

        public int objectIndex = -1;

        public AnimEvent(object data)
        {
            json = new JsonObject(data);
        }

        public AnimEvent(object data, AnimEvent reference)
        {
            json = new JsonObject(data);
            this.reference = reference;
        }

        public List<object>references
        {
            get
            {
                return json.GetList("references");
            }
        }

        public int id
        {
            get
            {
                return json.GetInt("id");
            }
        }

        public int index
        {
            get
            {
                return json.GetInt("index");
            }
        }

        public int fps
        {
            get
            {
                return json.GetInt("fps");
            }
        }

        public int count
        {
            get
            {
                return json.GetInt("count");
            }
        }

        public string action
        {
            get
            {
                return json.GetString("action");
            }
        }

        public string target
        {
            get
            {
                return json.GetString("target");
            }
        }

        public string type
        {
            get
            {
                return json.GetString("type");
            }
        }

        public float startTime
        {
            get
            {
                // Example: start_time 0.5, a reference starting at 1.0 and delay_time 0.2 with
                // objectIndex 3 give 0.5 + 1.0 + 0.6 = 2.1 seconds.
                return json.GetFloat("start_time") + referenceStartTime + delayTime; // ディレイタイムの中身によっては遅延時間が無くならないので加算する
            }
        }

        public float delayTime
        {
            get
            {
                // With objectIndex set the delay scales with it, e.g. delay_time 0.2 at index 3
                // gives 0.6 and index 0 gives 0; a product of -1 or less becomes 0. Without it the
                // raw delay_time is used.
                if (objectIndex >= 0) {
                    return json.GetFloat ("delay_time") * objectIndex <= -1 ? 0: json.GetFloat ("delay_time") * objectIndex;
                } else {
                    return	json.GetFloat ("delay_time");
                }
            }
        }

        public float waitTime
        {
            get
            {
                return json.GetFloat("wait_time");
            }
        }

        public float playTime
        {
            get
            {
                return json.GetFloat("play_time");
            }
        }

        public float value
        {
            get
            {
                return json.GetFloat("value");
            }
        }

        public float x
        {
            get
            {
                return json.GetFloat("x");
            }
        }

        public float y
        {
            get
            {
                return json.GetFloat("y");
            }
        }

        public float scale
        {
            get
            {
                // A missing scale falls back to 3 rather than 0.
                return json.CheckKey("scale") ? json.GetFloat("scale") : 3;
            }
        }

        public float rot
        {
            get
            {
                return json.GetFloat("rot");
            }
        }

        public int depth
        {
			get
            {
                return json.CheckKey("depth") ? json.GetInt("depth") : 0;
            }
        }

        // 20161227 ユニット背面に表示させる
        public bool isUnitBack {
            get {
                return json.CheckKey ("is_back") && json.GetInt ("is_back") > 0;
            }
        }

        // 20161227 敵の向きを調整する
        public float rotEnemy {
            get {
                // A missing rot_enemy gives -1.
                return json.CheckKey ("rot_enemy") ? json.GetFloat ("rot_enemy") : -1;
            }
        }

        public int baseDepth {
            get {
                // Events drawn behind the unit get base depth -1, all others 100.
                return isUnitBack ? -1 : 100;
            }
        }

        public bool isReference
        {
            get { return reference != null; }
        }

        public WaitForSeconds startWait
        {
            // These four return null when the time is zero or less; in a Unity coroutine, yielding
            // null waits one frame instead. The realtime variants ignore Time.timeScale. Each read
            // allocates a new wait object.
            get { return startTime > 0 ? new WaitForSeconds(startTime) : null; }
        }

        public WaitForSeconds wait
        {
            get { return waitTime > 0 ? new WaitForSeconds(waitTime) : null; }
        }

        public WaitForSecondsRealtime waitRealTime
        {
            get { return waitTime > 0 ? new WaitForSecondsRealtime(waitTime) : null; }
        }

        public WaitForSecondsRealtime startWaitRealTime
        {
            get { return startTime > 0 ? new WaitForSecondsRealtime(startTime) : null; }
        }

        public Color color
        {
            get { return castColor(json.GetString("color")); }
        }

        private float referenceStartTime
        {
            // Zero when there is no reference, which ends the startTime chain.
            get { return reference == null ? 0 : reference.startTime; }
        }

        /// <summary>
        /// Keyed by the event id, unlike MasterAnimationEventModel which uses key_1.
        /// </summary>
        private string effectKey { get { return "effect_" + id; } }

        public UIAtlas uiAtlas
        {
            get
            {
     			GameObject gameObj = null;
     			// Any exception from CreateAtlas is swallowed and reported as null, as is a
     			// missing object, so callers only need a null check.
     			try {
					gameObj = GameCore.instance.CreateAtlas(effectKey, false);
				}
				catch {
					return null;
				}

				if (gameObj != null) {
	                return gameObj.GetComponent<UIAtlas>();
				}
				return null;
            }
        }

        public AnimEvent Clone(AnimEvent reference = null)
        {
            // The clone is rebuilt from json.GetJson() and takes the new reference, but starts
            // with objectIndex -1 and no cached color.
            return new AnimEvent(this.json.GetJson(), reference);
        }
			
		/// <summary>
		/// Holds the color parsed on the first non-empty call; white until then.
		/// </summary>
		private Color tempColor = Color.white;

		/// <summary>
		/// Parses "r,g,b[,a]" with 0-255 components, using 1 for any missing one, e.g. "255,128,0"
		/// gives (1, 0.502, 0, 1). An empty string returns white without caching; after the first
		/// non-empty string flgColor is set and every later call returns tempColor regardless of
		/// its argument.
		/// </summary>
		private Color castColor (string data){
			if (flgColor) {
				return	tempColor;
			}
           	if (data == string.Empty)
                return Color.white;
			flgColor = true;
			
            string[] array = data.Split(',');
            if (array == null)
                return Color.white;
            if (array.Length < 1)
                return Color.white;

            float r = array.Length > 0 ? float.Parse(array[0]) / 255f : 1f;
            float g = array.Length > 1 ? float.Parse(array[1]) / 255f : 1f;
            float b = array.Length > 2 ? float.Parse(array[2]) / 255f : 1f;
            float a = array.Length > 3 ? float.Parse(array[3]) / 255f : 1f;
			tempColor = new Color(r, g, b, a);
            return tempColor;
		}
    }

    private List<AnimEvent> animEvents_;
    public List<AnimEvent> animActions
    {
        get
        {
            // Built once and reused, so per-event state such as objectIndex set on these instances
            // persists between reads.
            if (animEvents_ == null)
            {
            	List<AnimEvent> list = new List<AnimEvent>();
                List<object> actions = actionObject.GetList("actions");
                foreach (object act in actions)
                {
                    AnimEvent ae = new AnimEvent(act);
                    list.Add(ae);
                }
				animEvents_ = list;
            }
            return animEvents_;
        }
    }

    private Dictionary<string, AnimEvent> animReferences_;
    public Dictionary<string, AnimEvent> animReferences
    {
        get
        {
            if (animReferences_ == null)
            {
                // Each key maps to a new AnimEvent with no reference of its own.
                Dictionary<string, object> refs = actionObject.GetDictionary("references");
                animReferences_ = new Dictionary<string, AnimEvent>();
                foreach (var r in refs)
                {
                    AnimEvent ae = new AnimEvent(r.Value);
                    animReferences_.Add(r.Key, ae);
                }
            }
            return animReferences_;
        }
    }


    private List<MasterAnimationEventModel> masterAnimationEvent_;
    public List<MasterAnimationEventModel> masterAnimationEvent
    {
        get
        {
            if (masterAnimationEvent_ == null)
            {
                masterAnimationEvent_ = new List<MasterAnimationEventModel>();
                // Reads the parsed json as a top-level list rather than through "actions".
                List<object> actions = this.actionObject.GetList();

                // When it is not a list this first call returns null, but the field already holds
                // an empty list, so later calls return that empty list.
                if (actions == null)
                {
                    return null;
                }

                for (int i = 0; i < actions.Count; i++)
                {
                    MasterAnimationEventModel m = new MasterAnimationEventModel (actions[i]);
                    masterAnimationEvent_.Add(m);
                }
            }
            return masterAnimationEvent_;
        }
    }

    private JsonObject _actionObject;
    public JsonObject actionObject
    {
        get
        {
            if (_actionObject == null)
            {
                // Parsed on first use and kept, so the three cached views above all read the same
                // JsonObject.
                _actionObject = new JsonObject(json);
            }
            return _actionObject;
        }
    }
}
