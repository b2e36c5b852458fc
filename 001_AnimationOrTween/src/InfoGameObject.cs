/*
 * Attaches a single public flag, possibleDelete, to a GameObject.
 */
using UnityEngine;

public class InfoGameObject : MonoBehaviour
{
	public bool possibleDelete;
}
