// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite draws from (art is not loaded here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
