// Stand-in for NGUI's UIAtlas: a sprite sheet asset that UISprite.atlas points at. No pictures here: only its name counts.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
