/*
 * Battle controller with no members; all behaviour comes from BaseBattleController.
 */
using UnityEngine;

public class BattleController : BaseBattleController {
}
