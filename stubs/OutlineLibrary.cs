// Stand-in for the outline library (OutlineLibrary): the wrapper only casts to these parts.
using UnityEngine;

namespace OutlineLibrary
{
    public class OutlineHighligher : MonoBehaviour
    {
    }

    public class OutlineSpriteRenderer : MonoBehaviour
    {
    }
}
