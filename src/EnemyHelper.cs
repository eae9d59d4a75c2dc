/*
 * Holds three fixed hint texts, one per character type, as shared constants.
 */
using UnityEngine;

public class EnemyHelper
{
	public static readonly string susliksWarrior = "请切换战士型角色攻击！";
	public static readonly string susliksShooter = "请切换射手型角色攻击！";
	public static readonly string susliksMage = "请切换法师型角色攻击！";
}
