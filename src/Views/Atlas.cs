using System.Collections.Generic;
using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// Sprites by name. There is no art here: each name gets a blank placeholder sprite of that name.
    /// </summary>
    public class Atlas : MonoBehaviour
    {
        private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

        public Sprite GetSprite(string spriteName)
        {
            if (!_sprites.TryGetValue(spriteName ?? string.Empty, out Sprite sprite))
            {
                sprite = new Sprite { name = spriteName };
                _sprites[spriteName ?? string.Empty] = sprite;
            }
            return sprite;
        }
    }
}
