/*
 * Subclasses the UI Text component and adds a savedText string. Awake, Refresh and the text
 * property only defer to the base behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PK_Game
{
    public class PKText : Text
    {
        public string savedText = string.Empty;

        protected override void Awake()
        {
            base.Awake();
        }

        public void Refresh()
        {

        }

        public override string text
        {
            get
            {
                return base.text;
            }
            set
            {
                base.text = value;
            }
        }
    }
}
