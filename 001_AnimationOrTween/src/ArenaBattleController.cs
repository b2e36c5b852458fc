/*
 * Declares a controller that adds no members to CommonController.
 */
using UnityEngine;

public class ArenaBattleController : CommonController {

}
