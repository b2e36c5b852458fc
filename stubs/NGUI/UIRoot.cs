// Stand-in for NGUI: UIRoot, the marker of the UI's root object (screen scaling is the engine's).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
