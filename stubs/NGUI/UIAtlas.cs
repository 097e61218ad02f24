// Stand-in for NGUI's UIAtlas (NGUI is not available here): the sprite atlas a UISprite names its
// sprite in. The art is missing, so it holds no sprites.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
