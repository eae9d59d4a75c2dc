/*
 * The CharacterBehavior that the hero prefabs carry (DiamondObject reads the magnet state through
 * it). It adds nothing to CharacterBehavior.
 */
using UnityEngine;

public class HeroPlayer : CharacterBehavior
{
}
