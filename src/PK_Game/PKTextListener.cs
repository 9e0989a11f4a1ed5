/*
 * Copies a value into the sibling PKText when OnListeneting receives a key equal to the
 * OnListening field.
 */
using UnityEngine;
using GameFramework;

namespace PK_Game
{
    [RequireComponent(typeof(PKText))]
    public class PKTextListener : GFMonoBehaviour
    {
        public string OnListening;

        PKText text;

        void Start ()
        {
            text = GetComponent<PKText>();
        }
        void OnDestroy()
        {

        }

        public void OnListeneting(string _key, string _value)
        {
            // Start must already have assigned text. The keys must match exactly, as a
            // case-sensitive comparison.
            if(OnListening.Equals(_key))
            {
                text.text = _value;
            }
        }
    }
}
