/*
 * Records the name of the sprite currently on the required Image when Refresh is called. The
 * custom field and the enable and disable handlers hold no logic.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework;

namespace PK_Game
{
    [RequireComponent(typeof(Image))]
    public class PKImageRecovery : GFMonoBehaviour
    {
        public string custom;

        string spriteName;
        Image image;

        public void Refresh()
        {
            if (image == null) image = GetComponent<Image>();
            spriteName = image.sprite.name;
        }

        void OnDisable()
        {

        }
        void OnEnable()
        {

        }
    }
}
