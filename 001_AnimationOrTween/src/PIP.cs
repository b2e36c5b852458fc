/*
 * An empty component that runs in edit mode and holds no state or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class PIP : MonoBehaviour {
}
