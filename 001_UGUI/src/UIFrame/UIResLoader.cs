using System.Collections.Generic;
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// Loads UI resources by path. A load returns a loader holding the loaded object; the same
    /// path gives the same object.
    /// </summary>
    public class UIResLoader
    {
        private static Dictionary<string, Sprite> sSpriteDict = new Dictionary<string, Sprite>();

        private Object mObject;

        private UIResLoader(Object obj)
        {
            mObject = obj;
        }

        /// <summary>
        /// The sprite at path. The game ships no images, so each path stands for a blank sprite
        /// named after the path.
        /// </summary>
        public static UIResLoader LoadSprite(string path)
        {
            Sprite sprite;
            if (!sSpriteDict.TryGetValue(path, out sprite))
            {
                sprite = new Sprite();
                sprite.name = path;
                sSpriteDict[path] = sprite;
            }
            return new UIResLoader(sprite);
        }

        public Sprite GetObject()
        {
            return mObject as Sprite;
        }
    }
}
