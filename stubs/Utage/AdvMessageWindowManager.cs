// Stand-in for the Utage story engine: Utage.AdvMessageWindowManager (the message windows' owner, named by the project's IAdvMessageWindow).
using UnityEngine;

namespace Utage
{
	public class AdvMessageWindowManager : MonoBehaviour
	{
	}
}
