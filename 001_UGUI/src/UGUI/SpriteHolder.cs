/*
 * ScriptableObject asset that holds a single serialized Sprite reference.
 */
using UnityEngine;

namespace UGUI
{

    public class SpriteHolder : ScriptableObject
    {
        [SerializeField]
        public Sprite _Sprite;
    }
}
